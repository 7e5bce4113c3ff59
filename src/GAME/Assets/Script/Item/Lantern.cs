/*
 * A lantern that breaks only when breakable is set and a Boost-type Damage message arrives.
 * Breaking spawns optional effects and a wreck piece, awards destroy-pet and base score, and
 * removes rootNode. Kill instead removes rootNode and awards the dodge-pet score.
 */
using UnityEngine;

public class Lantern : MonoBehaviour
{
    public int score;
    public GameObject rootNode;
    public GameObject wreckPrefab;
    public GameObject breakFx;
    public GameObject breakSfx;
    public bool breakable;

    void Start()
    {
        if (EnemyManager.GetInstance() == null) {
            return;
        }

        // The value InitData returns is ignored here.
        EnemyManager.GetInstance().InitData(GpeType.Lantern);
    }

    void Kill()
    {
        // Destroys the whole root instead of this component's object, so the lantern and any
        // sibling parts go together.
        Destroy(rootNode);

        if (DataManager.GetInstance()) {
            PetSkillManager.UpdateScoreToGameData(PetSkillManager.PetSkillType.DodgeScore, 3);
        }
    }

    void Damage(DamageArgs args)
    {
        if (!breakable) {
            return;
        }

        // Damage of any type other than Boost leaves the lantern intact.
        if (args.type != DamageType.Boost) {
            return;
        }

        if (breakFx) {
            GameObject fx = ParticleManager.GetInstance().CreateFx(breakFx, "GPE");

            if (fx) {
                fx.transform.position += transform.position;
            }
        }

        if (breakSfx) {
            Instantiate(breakSfx);
        }

        if (wreckPrefab) {
            // The wreck spawns at the root's position and ends up under the level's dynamic group
            // when one exists.
            GameObject lowerPart = Instantiate(wreckPrefab, rootNode.transform.position, Quaternion.identity) as GameObject;
            LevelManager lm = LevelManager.GetInstance();

            if (lm != null && lm.currentLevel != null) {
                Transform dynamicNode = lm.currentLevel.dynamicGroup;
                lowerPart.transform.parent = dynamicNode;
            }
        }

        if (DataManager.GetInstance()) {
            // The pet-skill score is only awarded when a DataManager exists.
            PetSkillManager.UpdateScoreToGameData(PetSkillManager.PetSkillType.DestroyScore, 3);
        }

        GameData.GetInstance().score += score;

        Destroy(rootNode);
    }
}
