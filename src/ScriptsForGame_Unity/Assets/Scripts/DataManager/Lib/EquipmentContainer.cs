/*
 * EquipmentContainer keeps equipment of one type keyed by seq, moves the isCurrent flag from the
 * old current item to the new one, and hands out sorted lists. The map and the "new" list are
 * created on first use. Every Add also records the item as new, and GetNewList or IsNew consume
 * those records.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Growth
{
    public class EquipmentContainer<T> where T : Equipment
    {
        #region construction
        // dictionary for sequence and equipment
        private Dictionary<int, T> _map;

        private Dictionary<int, T> map
        {
            get
            {
                if (_map == null)
                {
                    _map = new Dictionary<int, T>();
                }
                return _map;
            }
        }

        public EquipmentContainer() { }
        #endregion

        #region indexer
        /// <summary>
        /// Reading a missing seq throws instead of returning null.
        /// </summary>
        public T this[int seq] { 
            get
            {
                if (map.ContainsKey(seq))
                {
                    return map[seq];
                }
                throw new NullReferenceException(this.GetType().FullName + " not handle this seq:" + seq);
            }
            // The item is stored under value.seq, not under the index argument: assigning an item
            // with seq 7 to this[5] removes 5 and stores the item under 7.
            set
            {
                if (map.ContainsKey(seq))
                {
                    Remove(seq);
                }
                Add(value);
            }
        }
        #endregion

        #region seq of current equipment
        /// <summary>
        /// -1 means no current item; reading Current in that state throws through the indexer.
        /// </summary>
        int _currentSeq = -1;

        public int CurrentSeq
        {
            get
            {
                return _currentSeq;
            }
            // Only seqs already in the map are accepted. The old current item, if still stored,
            // loses its flag before the new one gains it.
            set
            {
                if (!this.map.ContainsKey(value))
                {
                    throw new ArgumentException("EquipmentContainer- invalid seq: "+value);
                }
                if (this.map.ContainsKey(this._currentSeq))
                {
                    this.map[this._currentSeq].isCurrent = false;
                }
                this._currentSeq = value;
                this.map[this._currentSeq].isCurrent = true;
            }
        }

        public T Current
        {
            get
            {
                return this[this._currentSeq];
            }
            set
            {
                // Selects by the item's seq, so the item must already be stored under that seq.
                this.CurrentSeq = value.seq;
            }
        }
        #endregion

        #region count
        public int Count
        {
            get
            {
                return map.Count;
            }
        }
        #endregion

        #region methods
        public bool ContainsSeq(int seq)
        {
            return map.ContainsKey(seq);
        }

        public bool Contains(T equipment)
        {
            if (equipment == null)
            {
                return false;
            }
            // Searches the values with a linear scan, whereas ContainsEquipment below only checks
            // the seq.
            return map.ContainsValue(equipment);
        }

        public bool ContainsEquipment(Equipment equipment)
        {
            if (equipment == null)
            {
                return false;
            }
            return ContainsSeq(equipment.seq);
        }

        public void Add(T t)
        {
            // Replaces any item with the same seq and records the item as new, even if it was
            // added before.
            this.map[t.seq] = t;
            this.newTemp.Add(t);
        }  

        public void Remove(int seq)
        {
            if (map.ContainsKey(seq))
            {
                // Removing the current item is logged as an error but still carried out.
                if (seq == this._currentSeq)
                {
                    GameDebug.LogError("remove current equipment!");
                } 
                map.Remove(seq);
            }
        }  

        public void Remove(T t)
        {
            Remove(t.seq);
        }
        
        public void Clear() {
            map.Clear();
        }

        /// <summary>
        /// Order: current items first, then higher grade colour, then higher level, then lower ID.
        /// Example: two non-current items of equal colour at levels 5 and 3 return -1, which puts
        /// the level-5 item first.
        /// </summary>
        public static int DefaultComparison(Equipment l, Equipment r)
        {
            if (l.isCurrent)
            {
                return r.isCurrent ? 0 : -1;
            }
            if (r.isCurrent)
            {
                return 1;
            }
            if ((int)l.gradeColor > (int)r.gradeColor)
            {
                return -1;
            }
            if ((int)l.gradeColor < (int)r.gradeColor)
            {
                return 1;
            }
            if (l.CurrentLevel > r.CurrentLevel)
            {
                return -1;
            }
            if (l.CurrentLevel < r.CurrentLevel)
            {
                return 1;
            }
            return l.ID.CompareTo(r.ID);
        }

        /// <summary>
        /// Selection sort: for each position it scans the rest and takes an element only when
        /// comparison returns exactly 1 against the current pick, then swaps it in. Other positive
        /// values do not count.
        /// </summary>
        private void CustomSort(ref List<Equipment> list, Comparison<Equipment> comparison) 
        {
            int len = list.Count;
            for (int i = 0; i < len; i++)
            {
                int minIndex = i;
                for (int j = minIndex + 1; j < len; j++)
                {
                    int result = comparison(list[minIndex], list[j]);
                    if (result == 1)
                    {
                        minIndex = j;
                    }
                }
                if (minIndex != i)
                {
                    Equipment temp = list[i];
                    list[i] = list[minIndex];
                    list[minIndex] = temp;
                }
            }

        }
        
        public List<T> ToList(Comparison<T> comparison = null) {
            List<T> list = new List<T>(this.map.Values);
            if (comparison != null)
            {
                // List.Sort is used here, while ToBaseList sorts with CustomSort.
                list.Sort(comparison);
            }
            else
            {
                list.Sort(DefaultComparison);
            }
            return list;
        }

        public List<Equipment> ToBaseList(Comparison<Equipment> comparison = null) 
        {
            List<Equipment> list = new List<Equipment>();
            foreach (var item in this.map.Values)
            {
                list.Add(item);
            }
            if (comparison != null)
            {
                this.CustomSort(ref list, comparison);
            }
            else
            {
                CustomSort(ref list, DefaultComparison);
            }
            return list;
        }

        #endregion

        #region new Item 用于更高级别的提示

        private List<T> _newTemps;

        private List<T> newTemp
        {
            get
            {
                if (_newTemps == null)
                {
                    _newTemps = new List<T>();
                }
                return _newTemps;
            }
        }

        /// <summary>
        /// Returns the items added since the last call and clears the record.
        /// </summary>
        public List<T> GetNewList()
        {
            var tempList = new List<T>(this.newTemp);
            this.newTemp.Clear();
            return tempList;
        }

        /// <summary>
        /// Reports whether t is marked new and removes one such mark.
        /// </summary>
        public bool IsNew(T t)
        {
            if (this.newTemp.Contains(t))
            {
                newTemp.Remove(t);
                return true;
            }
            return false;
        }

        #endregion

        /// <summary>
        /// Counts the stored items that share an ID, whatever their seq.
        /// </summary>
        public int GetNumber(int ID)
        {
            int number = 0;
            foreach (var item in map)
            {
                if (item.Value.ID == ID)
                {
                    number++;
                }
            }
            return number;
        }
    }

}
