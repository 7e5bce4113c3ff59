/*
 * Inspector-set references tying together a weapon's animator overrides, KnightWeapon hitbox,
 * effect group and model transform.
 */
using UnityEngine;

public class WeaponCustomization : MonoBehaviour
{
    public AnimatorOverrideController overrideController;
    public AnimatorOverrideController[] subOverrideControllers;
    public KnightWeapon weapon;
    public Transform fxGroup;
    public Transform model;
}
