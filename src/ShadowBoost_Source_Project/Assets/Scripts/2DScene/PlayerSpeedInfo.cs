/*
 * Each frame shows the boost controller's speed as a fraction of its maxSpeed on a fill gauge, as
 * that fraction of MaxSpeed in text, and its Shift value in a second label; speed 50 of 100 with
 * MaxSpeed 300 fills half the gauge and shows 150.
 */
using UnityEngine;

public class PlayerSpeedInfo : MonoBehaviour
{
    public UISprite speedGauge = null;
    public UILabel speedText = null;
	public UILabel speed = null;
    public float MaxSpeed = 300f;

    void Update()
    {
        BoostController boostController = MainCharacter.GetInstance().BoostController;


        float normalizedSpeed = Mathf.Clamp01(boostController.Speed / boostController.maxSpeed);
        speedGauge.fillAmount = normalizedSpeed;

        float baseSpeed = MaxSpeed * normalizedSpeed;
        speedText.text = ((int)baseSpeed).ToString();
        speed.text = boostController.Shift.ToString();
    }
}
