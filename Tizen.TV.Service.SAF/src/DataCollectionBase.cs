/*
 * Keeps an ordered list of models on top of ModelBase and tells INotifyCollectionChanged
 * subscribers about inserts, removals and moves through RaiseCollectionChanged. Insert and move
 * raise their event after the list changes. Remove raises its event before deleting, so handlers
 * can still read the item at its index. AddModel, ClearAll, OrderBy and the DataList setter change
 * the list without any collection event.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Tizen.NUI;
using Tizen.TV.Service.SAF;

namespace Tizen.TV.Service.SAF
{
    public class DataCollectionBase : ModelBase, INotifyCollectionChanged
    {
	    private string classType;
        /// <summary>
        /// Backing delegate for CollectionChanged; it stays null until a handler subscribes, and
        /// RaiseCollectionChanged checks for that.
        /// </summary>
        private NotifyCollectionChangedEventHandler collectionChanged;		

        public event NotifyCollectionChangedEventHandler CollectionChanged
        {
            add
            {
                collectionChanged += value;
            }

            remove
            {
                collectionChanged -= value;
            }
        }
        
        private List<Object> dataList = new List<Object>();
        public DataCollectionBase()
        {
            classType = GetType().FullName;
            SAFLogger.Log("###################DatacollectionBase, collectionType = " + classType);
        }

        public List<Object> DataList
        {
            get
            {
                return dataList;
            }

            set
            {
                SetProperty(ref dataList, value, nameof(DataList));
            }
        }

        /// <summary>
        /// Returns null instead of throwing when index is at or past the end; a negative index is
        /// not checked, so the list indexer throws.
        /// </summary>
        public Object GetModel(int index)
        {
            Object model = null;
            if (index < dataList.Count)
            {
                model = dataList[index];
            }

            return model;
        }

        public void AddModel(Object item)
        {
            dataList.Add(item);
        }

        public int ModelSize
        {
            get { return dataList.Count; }
        }

        public void InsertModel(int index, Object item, bool sendEvent = true)
        {
            // There is no bounds check here, so an index below zero or above Count makes
            // List.Insert throw before any event is raised.
            dataList.Insert(index, item);
            if (sendEvent)
            {
                SAFLogger.Log("RaiseCollectionChanged, Insert");
                var eventArgs = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, index);
                RaiseCollectionChanged(eventArgs);
            }
        }

        public void RemoveModel(int index, bool sendEvent = true, int needAni = 0)
        {
            if (index < 0 || index >= dataList.Count)
            {
				SAFLogger.Log("Index out of range.");
				return;
			}
					
            if (sendEvent)
            {
				SAFLogger.Log("RaiseCollectionChanged, Remove.");
				Object item = dataList[index];

                var eventArgs = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, item, index);
                RaiseCollectionChanged(eventArgs);
            }

            dataList.RemoveAt(index);
        }

        public void MoveModel(int oldIndex, int newIndex)
        {
            if (oldIndex < 0 || oldIndex >= ModelSize || newIndex < 0 || newIndex >= ModelSize)
            {                
                return;
            }

            var value = GetModel(oldIndex);

            // Removing first and then inserting at newIndex puts the item at newIndex of the final
            // list, e.g. moving index 0 to 2 in [A,B,C] gives [B,C,A].
            dataList.RemoveAt(oldIndex);
            dataList.Insert(newIndex, value);

            var eventArgs = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Move, value, newIndex, oldIndex);
            RaiseCollectionChanged(eventArgs);
        }

        public void ClearAll()
        {
            dataList.Clear();
        }

        public List<Object> GetDataList()
        {
            return dataList;
        }

		public void RaiseCollectionChanged(NotifyCollectionChangedEventArgs eventArgs)
		{
			SAFLogger.Log("RaiseCollectionChanged, NotifyCollectionChangedEventArgs");
			if (collectionChanged != null)
			{				
				SAFLogger.Log("RaiseCollectionChanged, Invoke callback.");
				try
				{
					// Invokes the whole delegate chain in one call, so an exception from one
					// handler skips the handlers after it; the catch only logs it.
					collectionChanged(this, eventArgs);
				}
				catch (Exception e)
				{
					SAFLogger.Log("e = " +  e.Message); 
				}
			}
			
		}
        
        public void OrderBy()
        {
            // Sorts by ModelBase.Type, and items that are not ModelBase get a null key. The result
            // is a new list, so references taken earlier through DataList or GetDataList keep the
            // old order.
            var newSortedList = dataList.OrderBy(s => (s as ModelBase)?.Type).ToList();
            dataList = newSortedList;
        }

    }
}
