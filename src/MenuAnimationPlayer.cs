/*
 * Starts the state named Enter or Exit on every Animator in the array at the same time; each
 * Animator needs a state with that name.
 */
using UnityEngine;

public class MenuAnimationPlayer : MonoBehaviour {

    public Animator[] animators;
    public float animationMaxTime;

    public void PlayerEnterAni()
    {

        for(int i = 0; i < animators.Length; ++i)
        {
            animators[i].Play("Enter");
        }
    }

    public void PlayerExitAni()
    {
        for (int i = 0; i < animators.Length; ++i)
        {
            animators[i].Play("Exit");
        }
    }

    public float GetMaxAnimationLenght()
    {
        float animaitionMaxTime = 0;
        Debug.LogError("animation lenthg" + animators[0].GetCurrentAnimatorStateInfo(0).length);
        return animaitionMaxTime;
    }
}
