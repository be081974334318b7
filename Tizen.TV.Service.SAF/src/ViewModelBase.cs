using System.Collections.Generic;

namespace Tizen.TV.Service.SAF
{
    /// <summary>
    /// ViewModelBase
    /// </summary>
    public abstract class ViewModelBase : ModelBase
    {
        /// <summary>
        /// Model List
        /// </summary>
        public IList<DataCollectionBase> DataCollectionList
        {
            get
            {
                return dataCollectionList;
            }
        }
        /// <summary>
        /// Created once and never replaced, so the same list instance is shared by everyone who
        /// reads DataCollectionList; callers can also change it directly through that property.
        /// </summary>
        private IList<DataCollectionBase> dataCollectionList = new List<DataCollectionBase>();

        /// <summary>
        /// Construction
        /// </summary>
        /// <param name="view"></param>
        protected ViewModelBase(IBaseView view = null)
        {
            this.view = view;
        }

        /// <summary>
        /// View
        /// </summary>
        public object View
        {
            get
            {
                return view;
            }
        }

        /// <summary>
        /// Add dataCollection
        /// </summary>
        /// <param name="dataCollection"></param>
        public void AddCollection(DataCollectionBase dataCollection)
        {
            dataCollectionList.Add(dataCollection);
        }

        /// <summary>
        /// Remove DataCollection
        /// </summary>
        /// <param name="collectionItem"></param>
        public void RemoveCollection(DataCollectionBase collectionItem)
        {
            dataCollectionList.Remove(collectionItem);
        }

        /// <summary>
        /// Remove DataCollection
        /// </summary>
        /// <param name="index"></param>
        public void RemoveCollectionAt(int index)
        {
            // Throws ArgumentOutOfRangeException when index is negative or not below the current
            // count.
            dataCollectionList.RemoveAt(index);
        }

        /// <summary>
        /// Clear all data in viewModel
        /// </summary>
        public void ClearAll()
        {
            dataCollectionList.Clear();
        }

        /// <summary>
        /// Readonly, so the binding to a view is fixed for the lifetime of the view model.
        /// </summary>
        private readonly IBaseView view; //(MVVM) ViewModel binds to View through IBaseView
    }
}
