using UnityEngine;
using System.Collections.Generic;
using System;

public class QualityManager: MonoBehaviour {
	#region Variables -----------------------------
	public QualityLevel defaultQuality = QualityLevel.Normal;
	public QualityConfig[] configs;
	Dictionary<QualityLevel, QualityConfig> qualityDictionary;

	// Singleton instance.
	static QualityManager instance;
	#endregion

	#region Static ------------------------------------
	public enum UiLayerOffset { NUM_30 = 30 }	// the layer the pet models are shown on
	static QualityLevel currentQuality = QualityLevel.Normal;
	public static QualityLevel CurrentQuality {
		get {
			return currentQuality;
		}
	}

	/// <summary>
	/// Obtain the singleton instance of QualityManager
	/// </summary>
	/// <returns>The instance.</returns>
	public static QualityManager GetInstance() {
		if (!instance) {
			instance = FindObjectOfType(typeof(QualityManager)) as QualityManager;
			
			if(!instance) {
				GameDebug.Log("Can not find QualityManager instance");
			}
		}
		return instance;
	}

	void OnDisable() {
		instance = null;
	}
	#endregion

	#region Methods -----------------------------------
	void Reset() {
		defaultQuality = QualityLevel.Normal;
		configs = new QualityConfig[]{
			new QualityConfig {
				gameQuality = QualityLevel.Low,
				unityQualityLevel = 0,
				frameRate = 60
			},
			new QualityConfig {
				gameQuality = QualityLevel.Normal,
				unityQualityLevel = 0,
				frameRate = 60
			},
			new QualityConfig {
				gameQuality = QualityLevel.High,
				unityQualityLevel = 1,
				frameRate = 60
			}
		};
	}

	void Awake() {
		QualityLevel quality = (QualityLevel)PlayerPrefs.GetInt("Quality", (int)defaultQuality);
		if (Application.isEditor) {
			quality = defaultQuality;
		}
		qualityDictionary = new Dictionary<QualityLevel, QualityConfig>();
		for (int i = 0; i < configs.Length; i++) {
			var qc = configs[i];
			qualityDictionary.Add(qc.gameQuality, qc);
		}
		SetQuality(quality);
	}

	public void SetQuality(QualityLevel quality) {
		PlayerPrefs.SetInt("Quality", (int)quality);
		currentQuality = quality;
		var config = qualityDictionary[quality];
		// confgi settings if not editor
		if (!Application.isEditor) {
			// check unity quality level
			int unityQualityLevel = QualitySettings.GetQualityLevel();
			if (unityQualityLevel != config.unityQualityLevel) {
				QualitySettings.SetQualityLevel(config.unityQualityLevel, false);
			}
			// check frame rate
			#if !UNITY_ANDROID || (UNITY_ANDROID && !QW_ANDROID)
			Application.targetFrameRate = config.frameRate;
			#endif
		}
	}
	#endregion
	
	#region Data ------------------------------------------
	[Serializable]
	public class QualityConfig {
		public QualityLevel gameQuality;
		public int unityQualityLevel;
		public int frameRate = 60;
	}
	#endregion
}
