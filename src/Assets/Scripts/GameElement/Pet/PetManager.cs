/*
 * Scene-level entry point for pets. It loads pet prefabs from Resources at "Pets/<name>", only for
 * names listed in pets, and passes them to the main character's PetController. ChangePet removes
 * before adding, which keeps to the controller's one-pet rule. GetPet instantiates a prefab
 * without attaching it. DebugWindow draws a window with a remove button and one button per listed
 * pet.
 */
using System;
using UnityEngine;

public class PetManager : MonoBehaviour
{
    public string[] pets;
    public Rect windowRect;
    public int windowID;
    public bool showDebugGUI;
    private static PetManager instance;

    //----------------
    //public interface

    public static PetManager GetInstance()
    {
        // Unity's object test treats a destroyed instance as false, so the scene search runs again
        // in that case too. It returns null and logs if no PetManager exists.
        if (!instance)
        {
            instance = FindObjectOfType(typeof(PetManager)) as PetManager;
            if (!instance)
            {
                GameDebug.Log("Can not find PetManager instance");
            }
        }
        return instance;
    }

    public static void InvalidInstance()
    {
        instance = null;
    }
    //--------------------------

    private void OnDisable()
    {
        // Clearing the cache here makes the next GetInstance search the scene again.
        instance = null;
    }

    private void DebugWindow(int id)
    {
        GUILayout.BeginVertical();
        if (GUILayout.Button("Remove Pet"))
        {
            RemovePet();
        }
        GUILayout.Label("Pet list");
        foreach (var item in pets)
        {
            if (GUILayout.Button(item))
            {
                ChangePet(item);
            }
        }
        GUILayout.EndVertical();

        // Called last so the controls above take clicks before the window can be dragged.
        GUI.DragWindow();
    }

    public void ChangePet(string name)
    {
        RemovePet();
        AddPet(name);
    }

    public void AddPet(string name)
    {
        int index = Array.IndexOf(pets, name);
        if (index == -1)
        {
            GameDebug.LogWarning("Invalid pet: " + name, gameObject);
            return;
        }
        string path = string.Format("Pets/{0}", name);
        // The name must also match a prefab at this path. If Resources.Load finds nothing,
        // instantiation fails.
        UnityEngine.Object prefab = Resources.Load(path);
        GameObject pet = Instantiate(prefab) as GameObject;
        MainCharacter.GetInstance().petController.AddPet(pet);
    }

    public void RemovePet()
    {
        MainCharacter.GetInstance().petController.RemovePet();
    }

    public GameObject GetPet(string name)
    {
        int index = Array.IndexOf(pets, name);
        if (index == -1)
        {
            GameDebug.LogWarning("Invalid pet: " + name, gameObject);
            return null;
        }
        string path = string.Format("Pets/{0}", name);
        UnityEngine.Object prefab = Resources.Load(path);
        GameObject pet = Instantiate(prefab) as GameObject;
        return pet;
    }
}
