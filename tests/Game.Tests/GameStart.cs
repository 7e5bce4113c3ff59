using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game.Tests
{
    static class GameStart
    {
        // The first scene's GameMain as the boot makes it (its audio prefab with one blank clip per SoundType, SDKManager
        // beside it); its start loads the tables and adds UIManager. The views' canvas is made by the caller.
        internal static GameObject Boot()
        {
            GameObject assets = new GameObject("Assets");
            // Inactive so the AudioController under it does not wake; GameMain gets it as its
            // audioObj.
            assets.SetActive(false);
            GameObject audioObj = new GameObject("AudioObj");
            audioObj.transform.SetParent(assets.transform);
            var clips = new List<AudioClip>();
            // One clip per SoundType, in the enum's order, named after its member.
            foreach (string type in Enum.GetNames(typeof(AudioController.SoundType))) clips.Add(new AudioClip { name = type });
            audioObj.AddComponent<AudioController>().clips = clips.ToArray();
            var main = new GameObject("GameMain");
            // Inactive until audioObj is set, so GameMain's Awake sees it.
            main.SetActive(false);
            main.AddComponent<GameMain>().audioObj = audioObj;
            main.AddComponent<SDKManager>();
            main.SetActive(true);
            main.AddComponent<ResourcesManager>();
            // At most five frames (0.1 s), ending as soon as UIManager exists.
            for (int i = 0; i < 5 && UIManager.Instance == null; i++) Loop.Frame(0.02f);
            return main;
        }
    }
}
