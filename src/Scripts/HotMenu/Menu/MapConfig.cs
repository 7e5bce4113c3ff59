/*
 * Asset listing maps, each with left, center and right pieces for ground and platform tiles plus
 * extra prefabs, which CollectPrefabs flattens into one list.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapConfig : ScriptableObject
{
    [System.Serializable]
    public class TileSet
    {
        public GameObject left;
        public GameObject center;
        public GameObject right;
    }
   
    [System.Serializable]
    public class MapItem
    {
        public string name;        
        public TileSet ground;
        public TileSet platform;
        public GameObject[] prefabs;
       
        /// <summary>
        /// Returns the six tile slots in fixed order, ground then platform, each left, center,
        /// right, followed by the extras; unassigned slots are added as null, so three extras give
        /// nine entries.
        /// </summary>
        public List<GameObject> CollectPrefabs()
        {
            List<GameObject> prefabs = new List<GameObject>();
            
            prefabs.Add(ground.left);
            prefabs.Add(ground.center);
            prefabs.Add(ground.right);    
            
            prefabs.Add(platform.left);
            prefabs.Add(platform.center);
            prefabs.Add(platform.right);

            prefabs.AddRange(this.prefabs);

            return prefabs;
        }
    }

    public List<MapItem> mapList = new List<MapItem>();
}
