/*
 * Handles a special pickup. When the player touches it, Func plays its effect and pickup sound. It
 * plays a pickup voice line that depends on the actor's sex, applies itemEffectPrefab as a status
 * effect or as a timed item effect, and updates pet-skill and collection data. It destroys itself
 * unless used is set.
 */
using UnityEngine;

public class SpecialItem : MonoBehaviour
{
    /// <summary>
    /// Other is 0, and the integer values are passed as the pet-skill argument. Reordering the
    /// members changes those numbers.
    /// </summary>
    public enum SpecialItemType
    {
        Other = 0,
        MagnetItem,
        ShieldItem,
        BoostItem,
        AttackItem,
        DangerConverter,
        HPItem,
        InvincibleItem,
        SpawnerItem,
        DashItem,
		DefenseItem,
    }

    public SpecialItemType specialItemType;
    public GameObject itemEffectPrefab;
    public GameObject fx;
    /// <summary>
    /// Chooses between a character status effect and an instantiated item effect with a cooldown
    /// and icon.
    /// </summary>
    public bool statusEffect;
    /// <summary>
    /// When true, Func leaves the object in place after applying it.
    /// </summary>
    public bool used;

    void Update()
    {

    }

    void OnDrawGizmos()
    {
        if (GetComponent<Collider>()) {
            Gizmos.color = Color.green;
            Gizmos.DrawWireCube(GetComponent<Collider>().bounds.center, GetComponent<Collider>().bounds.size);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (!other.CompareTag("Player")) {
            return;
        }

        Func();
    }

    void Kill()
    {
        Destroy(gameObject);
    }

    public void Func()
    {
        if (fx) {
            GameObject tmpFx = Instantiate(fx) as GameObject;
            tmpFx.transform.position += transform.position;
        }

        if (AudioManager.GetInstance()) {
            AudioManager.GetInstance().PlayAudio("GainProp");

            // data process
            int actorId = (int)LocalMode.Instance.playerInfo.Actor;
            // The actor is looked up from the local player's info and its Sex string chooses the
            // voice.
            string sex = ActorConfigHelper.Instance.Get((uint)actorId).Sex;

            // voice process
            switch (specialItemType)
            {
            case SpecialItemType.AttackItem:
                // Only the exact string "man" picks the male line. Any other value uses the other
                // line.
                if (sex == "man")
                    BaseSingleton<AudioController>.Instance.PlaySound(AudioController.SoundType.man_addGj);
                else
                    BaseSingleton<AudioController>.Instance.PlaySound(AudioController.SoundType.G_addGj);
                break;
            case SpecialItemType.ShieldItem:
                if (sex == "man")
                    BaseSingleton<AudioController>.Instance.PlaySound(AudioController.SoundType.man_hudun);
                else
                    BaseSingleton<AudioController>.Instance.PlaySound(AudioController.SoundType.G_hudun);
                break;
            default:
                break;
            }
        }

        if (itemEffectPrefab) {
            if (statusEffect) {
                // The status path uses the prefab's name as its key and does not instantiate it
                // here.
                CharacterStatusManager.GetInstance().AddStatusEffectToTarget(itemEffectPrefab.name, null, true);
            } else {
                GameObject item = Instantiate(itemEffectPrefab) as GameObject;
                // The cooldown is keyed by the prefab's name and attached to the new instance's
                // transform.
                BaseSingleton<PropSystem>.Instance.SetCoolingTime(itemEffectPrefab.name, item.transform);
                MainCharacter.GetInstance().itemEffectController.AddItemEffect(item, null, EffectItemIcon.IconState.BothHintAndIcon);
            }
        }

        // Other items give no pet-skill buff score, and neither does any item when DataManager is
        // missing.
        if (specialItemType != SpecialItemType.Other && DataManager.GetInstance()) {
            PetSkillManager.UpdateScoreToGameData(PetSkillManager.PetSkillType.BuffScore, (int)specialItemType);
        }

        GameData.GetInstance().UpdateMainLineCollections(specialItemType);

        if (!used) {
            Destroy(gameObject);
        }
    }
}
