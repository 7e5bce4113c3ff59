/*
 * Holds a knight model's type, effect objects and override controllers, and reparents weapon and
 * wing models onto its mount points. Attach ignores a null model and snaps the model to the mount.
 * DetachWing unparents the wing only while it still sits on wingMount.
 */
using UnityEngine;

/// <summary>
/// 骑士外观: 骑士模型的类型, 特效, 反击特效, 动作覆盖控制器, 以及武器和翅膀的挂点
/// </summary>
public class KnightCustomization : MonoBehaviour
{
    public Knight.KnightType knightType;
    public GameObject fxGroup;
    public GameObject counterAFx;
    public GameObject counterBFx;
    public GameObject counterCFx;

    public AnimatorOverrideController overrideController;
    public AnimatorOverrideController[] subOverrideControllers;

    // 手持武器挂点
    public Transform weaponMount;
    // 背后武器挂点
    public Transform backWeapon;
    // 翅膀挂点
    public Transform wingMount;

    public void AttachWeapon(Transform model)
    {
        Attach(model, weaponMount);
    }

    public void PutWeaponToBack(Transform model)
    {
        Attach(model, backWeapon);
    }

    public void AttachWing(AccessoryCustomization accessory)
    {
        Attach(accessory.model, wingMount);
    }

    public void DetachWing(AccessoryCustomization accessory)
    {
        // The parent check keeps a wing that has already moved elsewhere from being pulled off its
        // new parent.
        if (accessory.model != null && accessory.model.parent == wingMount)
        {
            accessory.model.parent = null;
        }
    }

    void Attach(Transform model, Transform mount)
    {
        if (model == null)
            return;

        model.parent = mount;
        // Zero local position and identity rotation make the model take the mount's pose exactly.
        model.localPosition = Vector3.zero;
        model.localRotation = Quaternion.identity;
    }
}
