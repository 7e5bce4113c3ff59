/*
 * Flips a target object between shown and hidden every spaceTime seconds while stop is false. Each
 * flip shows the target if it is inactive in the hierarchy and hides it otherwise, and type picks
 * the route: direct SetActive, the target's MenuHasTween with enable and disable messages, or the
 * MenuController stack as a modeless or modal panel or a menu. Switching stop at runtime resets
 * the counters.
 */
using UnityEngine;

public class MenuAutoClick : MonoBehaviour
{
    public enum Type
    {
        Normal,
        UseTween,
        UseStack,
        UseStack_Modal
    }
    public Type type = Type.UseTween;

    public GameObject target;
    public float spaceTime = 0.5f;
    public bool stop = true;
    /// <summary>
    /// Last seen value of stop, compared each frame to notice when it is switched.
    /// </summary>
    bool stop_ = true;

    /// <summary>
    /// Grows by 0.5 per flip, so one show plus one hide counts as 1.
    /// </summary>
    public float times = 0;
    private float timer = 0;
    private bool showFlag = false;
    void Start()
    {
        stop_ = stop;
    }

    void Update()
    {
        // A change to stop in either direction zeroes times and timer, so resuming waits a full
        // interval.
        if (stop != stop_)
        {
            stop_ = stop;
            times = 0;
            timer = 0;
        }
        if (stop)
        {
            return;
        }

        // The check comes before the increment, so with spaceTime 0.5 at 0.25 s per frame the
        // timer reads 0, 0.25, 0.5 and the first flip happens on the third frame.
        if (timer >= this.spaceTime)
        {
            // After a flip the timer restarts at 0 and still gains this frame's deltaTime below.
            timer = 0;
            if (target != null)
            {
                // showFlag is the opposite of the current hierarchy state, so the target
                // alternates.
                if (target.activeInHierarchy)
                {
                    times += 0.5f;
                    showFlag = false;
                }
                else
                {
                    times += 0.5f;
                    showFlag = true;
                }

                switch (type)
                {
                    case Type.Normal:
                        target.SetActive(showFlag);
                        break;
                    case Type.UseTween:
                        CheckMenuHasTween(target, showFlag);
                        break;

                    case Type.UseStack:
                        if (MenuController.GetInstance())
                        {
                            if (showFlag)
                            {
                                // Panels are tried before menus; a name in neither dictionary is
                                // logged as an error.
                                if (MenuController.GetInstance().PanelDictionary.ContainsKey(target.name))
                                {
                                    MenuController.GetInstance().PushPanel(target.name, MenuController.PanelMode.Modeless);
                                }
                                else if (MenuController.GetInstance().MenuDictionary.ContainsKey(target.name))
                                {
                                    MenuController.GetInstance().EnterMenu(target.name);
                                }
                                else
                                {
                                    GameDebug.LogError(target.name + " not in stack isShow:" + showFlag);
                                }
                            }
                            else
                            {
                                if (MenuController.GetInstance().PanelDictionary.ContainsKey(target.name))
                                {
                                    // Hiding calls PopPanel or ExitMenu without passing the
                                    // target's name.
                                    MenuController.GetInstance().PopPanel();
                                }
                                else if (MenuController.GetInstance().MenuDictionary.ContainsKey(target.name))
                                {
                                    MenuController.GetInstance().ExitMenu();
                                }
                                else
                                {
                                    GameDebug.LogError(target.name + " not in stack isShow:" + showFlag);
                                }
                            }
                        }
                        break;
                    // Like UseStack but for panels only, pushed as modal; a name missing from the
                    // panel dictionary, menu names included, is logged as an error.
                    case Type.UseStack_Modal:
                        if (MenuController.GetInstance())
                        {
                            if (showFlag)
                            {
                                if (MenuController.GetInstance().PanelDictionary.ContainsKey(target.name))
                                {
                                    MenuController.GetInstance().PushPanel(target.name, MenuController.PanelMode.Modal);
                                }
                                else
                                {
                                    GameDebug.LogError(target.name + " not in panel stack isShow:" + showFlag);
                                }
                            }
                            else
                            {
                                if (MenuController.GetInstance().PanelDictionary.ContainsKey(target.name))
                                {
                                    MenuController.GetInstance().PopPanel();
                                }
                                else
                                {
                                    GameDebug.LogError(target.name + " not in panel stack isShow:" + showFlag);
                                }
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
        }
        timer += Time.deltaTime;
    }

    /// <summary>
    /// With a MenuHasTween, visibility goes through Show and Hide; without one, the object is
    /// activated or deactivated only when its own active flag differs.
    /// </summary>
    void CheckMenuHasTween(GameObject go, bool isShow)
    {
        MenuHasTween menuHasTween = go.GetComponent<MenuHasTween>();
        if (menuHasTween != null)
        {
            DebugHelper.LogMenuTween(go.name + " tween : " + isShow);
            if (isShow)
            {
                menuHasTween.Show();

                // OnMenuEnable follows the show and OnMenuDisable precedes the hide, so receivers
                // get the disable message while the object is still active.
                go.SendMessage("OnMenuEnable", SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                go.SendMessage("OnMenuDisable", SendMessageOptions.DontRequireReceiver);

                menuHasTween.Hide();
            }
        }
        else
        {
            DebugHelper.LogMenuTween(go.name + "has not tween : " + isShow);
            if (isShow)
            {
                if (!go.activeSelf)
                {
                    go.SetActive(true);
                }
                go.SendMessage("OnMenuEnable", SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                go.SendMessage("OnMenuDisable", SendMessageOptions.DontRequireReceiver);
                if (go.activeSelf)
                {
                    go.SetActive(false);
                }
            }
        }
    }
}
