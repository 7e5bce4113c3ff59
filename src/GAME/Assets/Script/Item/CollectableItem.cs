/*
 * Handles pickups for energy, coins and treasure boxes. When a Player-tagged collider enters, it
 * spawns the optional effect at the player's centre and branches on itemType to update GameData,
 * energy or audio. It then returns itself to the DropManager pool instead of destroying itself.
 * Energy items either boost the character's energy or add to the energy score, depending on
 * whether energyValue is zero. Coins and boxes pass value and type on to GameData.
 */
using UnityEngine;

public class CollectableItem : MonoBehaviour
{
    /// <summary>
    /// Numbering starts at 1, and the integer value is handed to PetSkillManager and
    /// UpdateBossNumber. For example, TreasureBox_Gold is 1 and Coin_Silver is 8, so reordering
    /// members changes what those calls receive.
    /// </summary>
    public enum ItemType
    {
        TreasureBox_Gold = 1,
        TreasureBox_Silver,
        TreasureBox_Copper,
        Small_Energy,
        Coin_Gold,
        Big_Energy,
        Coin_Copper,
        Coin_Silver,
    }

    public ItemType itemType;
    /// <summary>
    /// For coins and energy this is a score amount. For treasure boxes it is passed to
    /// UpdateBossNumber and logged as the box ID.
    /// </summary>
    public int value;
    /// <summary>
    /// If this is non-zero, the energy item refills the boost gauge. If it is zero, the item adds
    /// to the energy score instead.
    /// </summary>
    public float energyValue;

    public GameObject fx;
    public GameObject coinSfx;
    public GameObject energySfx;
    public GameObject treasureBoxSfx;


    void OnTriggerEnter(Collider other)
    {
        if (!other.CompareTag("Player")) {
            return;
        }

        if (fx) {
            GameObject tmpFx = ParticleManager.GetInstance().CreateFx(fx, "GPE");

            if (tmpFx) {
                // The effect is placed relative to the player's centre, not the item's.
                tmpFx.transform.position += GameHelper.GetCenterPoint(other.gameObject);
            }
        }

        if (itemType == ItemType.Big_Energy || itemType == ItemType.Small_Energy) {
            // Stays 0 when there is no DataManager, so the item then gives only its base amount.
            int additionalScore = 0;

            if (DataManager.GetInstance()) {
                additionalScore = DataManager.GetInstance().petSkillManager.ItemScoreCalculation(PetSkillManager.PetSkillType.JewelScore, (int)itemType);
            }

            MainCharacter character = MainCharacter.GetInstance();

            // The event fires for both energy variants, before the amounts are applied.
            EventManager.InvokeEventDelegate("PickUpEnergy", this);

            if (energyValue != 0) {
                // Example: energyValue 10, a config extra of 2 and a pet bonus of 1 give 13
                // energy.
                float finalValue = energyValue +
                    GameConfig.GetInstance().GetFloatParameter(GameSettingItem.EnergyItemExtra) + additionalScore;
                character.BoostController.IncreaseEnergy(finalValue);

                if (AudioManager.GetInstance()) {
                    AudioManager.GetInstance().PlayAudio("EnergyBottle");
                }
            } else {
                // The pet bonus is added to the field itself, so it stays on this component after
                // the pickup.
                value += additionalScore;

                GameData.GetInstance().UpdateEnergyScore(value);

                if (AudioManager.GetInstance()) {
                    AudioManager.GetInstance().PlayAudio("EnergyAudio");
                }
            }

            // Counts every energy pickup, whichever branch ran.
            GameData.GetInstance().energyNumber++;
        } else if (itemType == ItemType.Coin_Copper ||
                   itemType == ItemType.Coin_Gold ||
                   itemType == ItemType.Coin_Silver) {
            GameData.GetInstance().UpdateCoinScore(value, itemType);

            if (AudioManager.GetInstance()) {
                AudioManager audio = AudioManager.GetInstance();
                switch (itemType) {
                    case ItemType.Coin_Copper:
                        audio.PlayAudio("CoinAudioCopper");

                        break;
                    case ItemType.Coin_Silver:
                        audio.PlayAudio("CoinAudioSilver");

                        break;
                    case ItemType.Coin_Gold:
                        audio.PlayAudio("CoinAudioGold");

                        break;
                    default:
                        break;
                }
            }
        } else if (itemType == ItemType.TreasureBox_Copper ||
                   itemType == ItemType.TreasureBox_Gold ||
                   itemType == ItemType.TreasureBox_Silver) {
            GameData.GetInstance().UpdateBossNumber(value, (int)itemType);

            if (treasureBoxSfx) {
                GameObject sfx = Instantiate (treasureBoxSfx) as GameObject;
                // The treasure box sound prefab must carry an AudioSource.
                sfx.GetComponent<AudioSource>().Play(); 
            }
			EventManager.InvokeEventDelegate("PickUpBox", this);
            GameDebug.Log("Get treasure box ID = " + value);
        }

        // Runs for every item type, including ones no branch handled.
        Kill();
    }

    void OnDrawGizmos()
    {
        if (GetComponent<Collider>()) {
            Gizmos.color = Color.green;
            Gizmos.DrawWireCube(GetComponent<Collider>().bounds.center, GetComponent<Collider>().bounds.size);
        }
    }

    private void Kill()
    {
        // Returns the object to DropManager's pool instead of destroying it.
        DropManager.GetInstance().FreeObject(gameObject);
    }
}
