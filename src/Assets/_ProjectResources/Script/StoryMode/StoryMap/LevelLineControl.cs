/*
 * Lights the line between level nodes, either at once or by growing its fill over lightTime
 * seconds in Update, then calls animationOver with true if animated and false if instant. A
 * negative timer means no animation is running.
 */
using System;
using UnityEngine;

/// <summary>
/// 关卡节点之间的连线：点亮动画结束后通知
/// </summary>
public class LevelLineControl : MonoBehaviour
{
	public UISprite lineNode;

	public GameObject lightEffect;

	public float lightTime = 0.5f;

	public Action<bool> animationOver;

	private float timer = -1f;

	/// <summary>
	/// 点亮连线，playEffect为真时逐渐填充并播放特效
	/// </summary>
	public void PlayLightUpAnimation(bool playEffect = true)
	{
		((UIRect)lineNode).parent.gameObject.SetActive(true);
		lineNode.gameObject.SetActive(true);
		lineNode.color = Color.white;
		if (!playEffect)
		{
			lineNode.fillAmount = 1f;
			Finish(false);
			return;
		}
		if (lightEffect != null)
		{
			lightEffect.SetActive(true);
		}
		lineNode.fillAmount = 0f;
		timer = 0f;
	}

	/// <summary>
	/// 显示为未点亮
	/// </summary>
	public void DisableLineNode()
	{
		((UIRect)lineNode).parent.gameObject.SetActive(true);
		lineNode.gameObject.SetActive(true);
		lineNode.fillAmount = 1f;
		lineNode.color = Color.gray;
	}

	private void Update()
	{
		if (timer < 0f)
		{
			return;
		}
		timer += Time.deltaTime;
		// With lightTime 0.5, a frame 0.25 s in fills half the line; the clamp keeps the last
		// frame at exactly 1.
		lineNode.fillAmount = Mathf.Clamp01(timer / lightTime);
		if (timer >= lightTime)
		{
			timer = -1f;
			if (lightEffect != null)
			{
				lightEffect.SetActive(false);
			}
			Finish(true);
		}
	}

	private void Finish(bool flag)
	{
		if (animationOver != null)
		{
			animationOver(flag);
		}
	}
}
