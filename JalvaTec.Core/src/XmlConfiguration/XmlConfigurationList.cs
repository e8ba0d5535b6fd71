/*
 * Holds a model's configuration objects sorted by Id and tracks which of them have pending
 * changes. Every add, update or delete also calls the owning model's matching hook. Objects
 * without an Id are stamped with a new Guid and flagged inserted. Deletes and updates are recorded
 * in a dirty map that the merge helpers read through DirtyObjects. Between BeginUpdate and
 * EndUpdate, adds and deletes are not recorded as dirty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace JalvaTec.Core.XmlConfiguration
{
    public class XmlConfigurationList : ICollection<BaseXmlObject>
    {
        private BaseXmlModel _model;
        /// <summary>
        /// Sorted by Guid, so enumeration order follows Id rather than insertion order.
        /// </summary>
        private SortedList<Guid, BaseXmlObject> _internalList = new SortedList<Guid, BaseXmlObject>();
        private bool _updating = false;
        private IDictionary<Guid, BaseXmlObject> AllIdObjects = new Dictionary<Guid, BaseXmlObject>();
        /// <summary>
        /// One entry per Id with a pending change. Saved empties it, but the objects keep their
        /// status flags.
        /// </summary>
        private IDictionary<Guid, BaseXmlObject> _dirtyControl = new Dictionary<Guid, BaseXmlObject>();
        
        public XmlConfigurationList(BaseXmlModel project)
        {
            _model = project;
        }
      
        #region ICollection<BaseXmlObject> Members

        public void Add(BaseXmlObject item)
        {
            AddObject(item);
            // AddObject runs first and stamps the Id when it is empty, so the key used here is
            // never Guid.Empty. A duplicate Id throws in AddObject, before the object is listed.
            _internalList.Add(item.Id, item);
        }

        public void Clear()
        {
            foreach (BaseXmlObject bxo in _internalList.Values)
                DeleteObject(bxo);
        
            _internalList.Clear();
        }

        public bool Contains(BaseXmlObject item)
        {
            return _internalList.ContainsKey(item.Id);
        }

        public void CopyTo(BaseXmlObject[] array, int arrayIndex)
        {
            throw new NotImplementedException();
        }

        public int Count
        {
            get { return _internalList.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public bool Remove(BaseXmlObject item)
        {
            // The object is flagged deleted and reported to the model even when it is not in the
            // list; the return value only tells whether it was listed.
            DeleteObject(item);

            return _internalList.Remove(item.Id);
        }

        #endregion

        #region IEnumerable<BaseXmlObject> Members

        public IEnumerator<BaseXmlObject> GetEnumerator()
        {
            // Enumerates a copy, so the list can be changed during a foreach without invalidating
            // the enumerator.
            return new List<BaseXmlObject>(_internalList.Values).GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return new List<BaseXmlObject>(_internalList.Values).GetEnumerator();
        }

        #endregion



        public void Update(BaseXmlObject bxo)
        {
            lock (this)
            {
                // Unlike adds and deletes, updates are recorded as dirty even between BeginUpdate
                // and EndUpdate.
                bxo.IsUpdated = true;

                if(!_dirtyControl.ContainsKey(bxo.Id))
                    _dirtyControl.Add(bxo.Id, bxo);
                
                _model.UpdateCustomObject(bxo);
            }
        }

        /// <summary>
        /// Returns null when the Id is unknown.
        /// </summary>
        public BaseXmlObject FindObject(Guid key)
        {
            BaseXmlObject bxo;
            AllIdObjects.TryGetValue(key, out bxo);

            return bxo;
        }

        public bool RemoveDirtyObject(BaseXmlObject bxo)
        {
            return _dirtyControl.Remove(bxo.Id);
        }

        public void Saved()
        {
            lock(this)
            {
                _dirtyControl.Clear();
            }
        }

        [XmlIgnore]
        public BaseXmlObject[] DirtyObjects
        {
            get { return new List<BaseXmlObject>(_dirtyControl.Values).ToArray(); }
        }

        public void BeginUpdate()
        {
            // A single flag with no nesting count, so the first EndUpdate turns tracking back on.
            _updating = true;
        }

        public void EndUpdate()
        {
            _updating = false;
        }

        #region Private Functions
        private void AddObject(BaseXmlObject bxo)
        {
            // Only objects stamped here count as new. Objects that arrive with an Id, as after
            // deserialization, are indexed but not marked dirty.
            bool stamp = (bxo.Id == Guid.Empty);

            if(stamp)
            {
                bxo.Id = _model.NewId;
                bxo.IsInserted = true;
            }
            
            lock(this)
            {
                AllIdObjects.Add(bxo.Id, bxo);

                if (stamp && !_updating)
                    _dirtyControl.Add(bxo.Id, bxo);
          
                _model.AddCustomObject(bxo);
            }
        }

        private void DeleteObject(BaseXmlObject bxo)
        {
            lock(this)
            {
                bxo.IsDeleted = true;
                AllIdObjects.Remove(bxo.Id);
        
                // An object already dirty, for example after Update, keeps its entry, and its
                // deleted flag now takes precedence in ApplyChangesInModel.
                if (!_dirtyControl.ContainsKey(bxo.Id) && !_updating)
                    _dirtyControl.Add(bxo.Id, bxo);
                
                _model.DeleteCustomObject(bxo);
            }
        }

   
        #endregion
    }
}
