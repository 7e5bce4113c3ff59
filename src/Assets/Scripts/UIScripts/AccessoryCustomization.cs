/*
 * Attaches a wing or effect accessory to a character's customization and switches between its
 * in-game and menu models. Wings are handed to the knight customization's AttachWing and
 * DetachWing. Effects reparent model under the mount's transform with a reset local pose, and
 * detaching only unparents it. SetInGameMode turns on one of the two optional models and turns off
 * the other, skipping any that are unassigned.
 */
using UnityEngine;

public class AccessoryCustomization : MonoBehaviour
{
    public enum AccessoryType
    {
        Wing,
        Effect
    }

    public AccessoryType accessoryType;
    public Transform model;
    public GameObject inGameModel;
    public GameObject menuModel;

    public void OnAttach(ICharacterCustomization owner)
    {
        if (accessoryType == AccessoryType.Wing)
        {
            owner.CurrentKnightCustomization.AttachWing(this);
        }
        else if (accessoryType == AccessoryType.Effect)
        {
            MountCustomization dragon = owner.CurrentMountCustomization;
            // The local pose is reset so the effect sits at the mount's origin with unit scale,
            // whatever its previous parent was.
            model.transform.parent = dragon.transform;
            model.transform.localPosition = Vector3.zero;
            model.transform.localRotation = Quaternion.identity;
            model.transform.localScale = Vector3.one;
        }
    }

    public void OnDetach(ICharacterCustomization owner)
    {
        if (accessoryType == AccessoryType.Wing)
        {
            owner.CurrentKnightCustomization.DetachWing(this);
        }
        else if (accessoryType == AccessoryType.Effect)
        {
            // Unparenting keeps the model's world position; it is neither hidden nor destroyed.
            model.parent = null;
        }
    }

    public void SetInGameMode(bool inGame)
    {
        if (inGame)
        {
            if (inGameModel != null)
            {
                inGameModel.SetActive(true);
            }
            if (menuModel != null)
            {
                menuModel.SetActive(false);
            }
        }
        else
        {
            if (inGameModel != null)
            {
                inGameModel.SetActive(false);
            }
            if (menuModel != null)
            {
                menuModel.SetActive(true);
            }

        }
    }
}
