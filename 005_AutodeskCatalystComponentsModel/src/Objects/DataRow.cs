/*
 * Models one row of a data table as a node in a tree. It keeps its row and table IDs, stored
 * column strings, child rows, a parent handle, reference keys, and lists of component definitions
 * and instances whose properties can supply cell values. Table code links rows through the
 * internal AddChildRow and RemoveChildRow, while readers look rows up with GetChildRow.
 * GetCellValue prefers a stored column string; otherwise it reads the named property from the
 * first referenced definition, or from the first referenced instance when there are no
 * definitions. RemoveOverride and HasOverride reach properties the same way. Save writes every
 * field, and Load restores them by stored version.
 */
using System;
using System.Collections.Generic;

using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Model.Utils;

namespace Autodesk.Catalyst.Components.Model.Objects
{
    public class DataRow : StorageObjectIdentified
    {
        /// <summary>
        /// Both IDs are set by callers. RowID is the value GetChildRow matches on.
        /// </summary>
        protected int mRowID;
        protected int mTableID;
        /// <summary>
        /// Handle to the parent row. It is null for a root row and for rows loaded from version 0
        /// or 1 data.
        /// </summary>
        protected StorageObjectHandle<DataRow> mParentRow;
        protected List<string> mColumnData;
        protected List<ComponentDefinition> mReferencedComponentDefinitions;
        protected List<ComponentInstance> mReferencedComponentInstances;
        protected List<DataRow> mChildRows;
        protected List<String> mReferenceKeys;
        /// <summary>
        /// Only CleanImportedData sets this flag, and nothing in this class clears it.
        /// </summary>
        bool mMarkedForDelete = false;

        public DataRow(IStorageProvider provider, int tableID)
            : base(provider)
        {
            mTableID = tableID;
            mColumnData = new List<string>();
            mReferencedComponentDefinitions = new List<ComponentDefinition>();
            mReferencedComponentInstances = new List<ComponentInstance>();
            mChildRows = new List<DataRow>();
            mReferenceKeys = new List<String>();
        }

        /// <summary>
        /// Activation path used before Load. The lists are not created here, so they stay null
        /// until Load assigns them.
        /// </summary>
        public DataRow(IRegisteredTypeActivationContext context) : base(context)
        {
        
        }

        #region Member access
        public int RowID { get { return mRowID; } set { mRowID = value; } }
        /// <summary>
        /// Returns null when no parent handle is set; otherwise the handle resolves the parent
        /// through Target.
        /// </summary>
        public DataRow Parent
        {
            get
            {
                if (mParentRow == null)
                    return null;

                return mParentRow.Target;
            }
        }
        #endregion

        #region Child Rows

        // For internal use only!  Consumers need to use Add/Remove child from DataTable
        internal void AddChildRow(DataRow childRow)
        {
            // Null children are ignored. A child already in the list is not added twice, but its
            // parent handle is still pointed at this row.
            if (childRow == null)
                return;

            if (!mChildRows.Contains(childRow))
                mChildRows.Add(childRow);

            childRow.mParentRow = this;
        }

        internal void RemoveChildRow(DataRow childRow)
        {
            if (childRow == null)
                return;

            if (mChildRows.Contains(childRow))
                mChildRows.Remove(childRow);
        }

        /// <summary>
        /// Depth-first: each direct child is compared, and if it does not match and
        /// searchDescendant is true, its subtree is searched before the next sibling. Example:
        /// children A (ID 1, with grandchild ID 5) and B (ID 5); asking for 5 with searchDescendant
        /// returns A's grandchild, not B. Returns null when nothing matches.
        /// </summary>
        public DataRow GetChildRow(int rowID, bool searchDescendant)
        {
            if (!HasChildren())
                return null;

            DataRow row;

            foreach (DataRow dataRow in mChildRows)
            {
                if (dataRow.RowID == rowID)
                    return dataRow;                
                else if (searchDescendant)
                {
                    row = dataRow.GetChildRow(rowID, searchDescendant);
                    if (row != null)
                        return row;
                }
            }

            return null;
        }

        // Consumers of this data structure need to use DataTable.Add/RemoveChildrow 
        public List<DataRow> Rows { get { return mChildRows; } }

        public bool HasChildren()
        {
            return mChildRows.Count > 0;
        }
        #endregion

        #region Reference Keys

        /// <summary>
        /// The setter replaces the list object itself, so later Add, Remove and Clear calls act on
        /// whatever list was passed in.
        /// </summary>
        public List<String> ReferenceKeys { get { return mReferenceKeys; } set { mReferenceKeys = value; } }
        public void ClearReferenceKeys() { mReferenceKeys.Clear(); }
        public void AddReferenceKey(String key) { mReferenceKeys.Add(key); }
        public void RemoveReferenceKey(String key) { mReferenceKeys.Remove(key); }

        #endregion

        #region Reference Access

        /// <summary>
        /// Returns the live list, not a copy, so callers' changes affect this row directly; the
        /// same holds for the instance list below.
        /// </summary>
        public List<ComponentDefinition> GetReferencedComponentDefinitions()
        {
            return mReferencedComponentDefinitions;
        }

        public void AddReferencedComponentDefinition(ComponentDefinition compDef)
        {
            mReferencedComponentDefinitions.Add(compDef);
        }

        public void ClearReferencedComponentDefinitions()
        {
            mReferencedComponentDefinitions.Clear();
        }

        public List<ComponentInstance> GetReferencedComponentInstances()
        {
            return mReferencedComponentInstances;
        }

        public void AddReferencedComponentInstance(ComponentInstance compInst)
        {
            mReferencedComponentInstances.Add(compInst);
        }

        public void ClearReferencedComponentInstances()
        {
            mReferencedComponentInstances.Clear();
        }
        #endregion

        #region Column Data Access
        public void SetColumnData(List<String> colData)
        {
            mColumnData = colData;
        }

        public List<String> GetColumnData()
        {
            return mColumnData;
        }

        /// <summary>
        /// Stored column strings win when columnID is within range. With data ["A","B"], column 1
        /// returns "B", while column 2 falls through to the referenced objects. Only the first
        /// referenced definition is read, and instances are read only when there are no
        /// definitions. The first property set containing columnKey decides the result: a null
        /// value yields null without checking later sets, otherwise the localized display value is
        /// returned. No match returns null.
        /// </summary>
        public string GetCellValue(int columnID, string columnKey, bool bUseOriginalValue = false)
        {
            if (mColumnData != null && mColumnData.Count > columnID)
            {
                return mColumnData[columnID];
            }

            if (mReferencedComponentDefinitions.Count > 0)
            {
                ComponentDefinition compDef = mReferencedComponentDefinitions[0];
                foreach (PropertySet propSet in compDef.PropertySets)
                {
                    if (propSet.Properties.ContainsKey(columnKey))
                    {
                        Property prop = propSet.Properties.Obtain(columnKey);

                        if (prop.Value == null)
                            return null;
                        
                        return PropertyLocalization.GetPropertyDisplayValue(prop, bUseOriginalValue);
                    }
                }
            }
            else if (mReferencedComponentInstances.Count > 0)
            {
                ComponentInstance compInst = mReferencedComponentInstances[0];
                foreach (PropertySet propSet in compInst.PropertySets)
                {
                    if (propSet.Properties.ContainsKey(columnKey))
                    {
                        Property prop = propSet.Properties.Obtain(columnKey);

                        if (prop.Value == null)
                            return null;
                        
                        return PropertyLocalization.GetPropertyDisplayValue(prop, bUseOriginalValue);
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Clears the override on the first property named columnKey, found the same way as in
        /// GetCellValue, and stops there. Nothing happens if no referenced object has that key.
        /// </summary>
        public void RemoveOverride(int columnID, string columnKey)
        {
            if (mReferencedComponentDefinitions.Count > 0)
            {
                ComponentDefinition compDef = mReferencedComponentDefinitions[0];
                foreach (PropertySet propSet in compDef.PropertySets)
                {
                    if (propSet.Properties.ContainsKey(columnKey))
                    {
                        propSet.Properties.Obtain(columnKey).OverrideValue = null;
                        return;
                    }
                }
            }
            else if (mReferencedComponentInstances.Count > 0)
            {
                ComponentInstance compInst = mReferencedComponentInstances[0];
                foreach (PropertySet propSet in compInst.PropertySets)
                {
                    if (propSet.Properties.ContainsKey(columnKey))
                    {
                        propSet.Properties.Obtain(columnKey).OverrideValue = null;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Reports the override state of the first matching property, using the same lookup as
        /// GetCellValue. Returns false when there are no references or no set holds the key.
        /// </summary>
        public bool HasOverride(string columnKey)
        {
            if (mReferencedComponentDefinitions.Count > 0)
            {
                ComponentDefinition compDef = mReferencedComponentDefinitions[0];
                foreach (PropertySet propSet in compDef.PropertySets)
                {
                    if (propSet.Properties.ContainsKey(columnKey))
                    {
                        return propSet.Properties.Obtain(columnKey).HasOverride;
                    }
                }
            }
            else if (mReferencedComponentInstances.Count > 0)
            {
                ComponentInstance compInst = mReferencedComponentInstances[0];
                foreach (PropertySet propSet in compInst.PropertySets)
                {
                    if (propSet.Properties.ContainsKey(columnKey))
                    {
                        return propSet.Properties.Obtain(columnKey).HasOverride;
                    }
                }

            }

            return false;
        }
        #endregion

        public bool MarkedForDelete
        {
            get 
            {
                return mMarkedForDelete;
            }
        }
        /// <summary>
        /// Drops null entries from the referenced definitions and marks the row for delete when no
        /// valid entry remains. An empty list also marks the row. Only definitions are examined;
        /// instances are left as they are.
        /// </summary>
        public void CleanImportedData()
        {
            if (mReferencedComponentDefinitions != null)
            {
                bool bAnyValid = false;
                List<int> removeIndices = new List<int>();
                for (int idx = 0; idx < mReferencedComponentDefinitions.Count; ++idx)
                {
                    if (mReferencedComponentDefinitions[idx] == null)
                        removeIndices.Add(idx);
                    else
                        bAnyValid = true;
                }

                // Indices were collected in ascending order, so removing from the last one back
                // keeps the earlier indices valid. Example: [null, D, null] gives indices [0, 2];
                // removing 2 and then 0 leaves [D].
                for (int idx = removeIndices.Count; idx > 0; --idx)
                {
                    int removeIdx = removeIndices[idx - 1];
                    mReferencedComponentDefinitions.RemoveAt(removeIdx);
                }

                if (bAnyValid == false)
                {
                    mMarkedForDelete = true;
                }
            }
        }

        #region StorageObject
        /// <summary>
        /// Base state is written inside a pushed StorageObjectIdentified scope, which Load pushes
        /// under the same name to read it back. The row's own fields follow under their own keys.
        /// </summary>
        public override void Save(IStorageContext context)
        {
            context.CurrentStream.PushBase("StorageObjectIdentified");
            base.Save(context);
            context.CurrentStream.PopBase();

            context.CurrentStream.SaveInt32("RowID", mRowID);
            context.CurrentStream.SaveInt32("TableID", mTableID);
            context.CurrentStream.SaveList<string>("ColumnData", mColumnData);
            context.CurrentStream.SaveList<ComponentDefinition>("ReferencedCompDefs", mReferencedComponentDefinitions);
            context.CurrentStream.SaveList<DataRow>("ChildRows", mChildRows);
            context.CurrentStream.SaveList<ComponentInstance>("ReferencedCompInsts", mReferencedComponentInstances);
            context.CurrentStream.SaveList<String>("ReferenceKeys", mReferenceKeys);
            context.CurrentStream.SaveHandle<DataRow>("ParentRow", mParentRow);
        }

        public override void Load(IStorageContext context)
        {
            // Each case reads the fields its version stored. Version 0 has no reference keys and
            // no parent handle, 1 adds reference keys, and 2 adds the parent handle that Save
            // writes.
            ulong version = context.CurrentObject.StorageObjectVersion;
            switch (version)
            {
                case 0:
                    context.CurrentStream.PushBase("StorageObjectIdentified");
                    base.Load(context);
                    context.CurrentStream.PopBase();

                    context.CurrentStream.LoadInt32("RowID", out mRowID);
                    context.CurrentStream.LoadInt32("TableID", out mTableID);
                    context.CurrentStream.LoadList<string>("ColumnData", out mColumnData);
                    context.CurrentStream.LoadList<ComponentDefinition>("ReferencedCompDefs", out mReferencedComponentDefinitions);
                    context.CurrentStream.LoadList<DataRow>("ChildRows", out mChildRows);
                    context.CurrentStream.LoadList<ComponentInstance>("ReferencedCompInsts", out mReferencedComponentInstances);
                    // Fields absent from older data get defaults: an empty key list and no parent.
                    mReferenceKeys = new List<String>();
                    mParentRow = null;
                    break;

                case 1:
                    context.CurrentStream.PushBase("StorageObjectIdentified");
                    base.Load(context);
                    context.CurrentStream.PopBase();

                    context.CurrentStream.LoadInt32("RowID", out mRowID);
                    context.CurrentStream.LoadInt32("TableID", out mTableID);
                    context.CurrentStream.LoadList<string>("ColumnData", out mColumnData);
                    context.CurrentStream.LoadList<ComponentDefinition>("ReferencedCompDefs", out mReferencedComponentDefinitions);
                    context.CurrentStream.LoadList<DataRow>("ChildRows", out mChildRows);
                    context.CurrentStream.LoadList<ComponentInstance>("ReferencedCompInsts", out mReferencedComponentInstances);
                    context.CurrentStream.LoadList<String>("ReferenceKeys", out mReferenceKeys);
                    mParentRow = null;
                    break;

                case 2:
                    context.CurrentStream.PushBase("StorageObjectIdentified");
                    base.Load(context);
                    context.CurrentStream.PopBase();

                    context.CurrentStream.LoadInt32("RowID", out mRowID);
                    context.CurrentStream.LoadInt32("TableID", out mTableID);
                    context.CurrentStream.LoadList<string>("ColumnData", out mColumnData);
                    context.CurrentStream.LoadList<ComponentDefinition>("ReferencedCompDefs", out mReferencedComponentDefinitions);
                    context.CurrentStream.LoadList<DataRow>("ChildRows", out mChildRows);
                    context.CurrentStream.LoadList<ComponentInstance>("ReferencedCompInsts", out mReferencedComponentInstances);
                    context.CurrentStream.LoadList<String>("ReferenceKeys", out mReferenceKeys);
                    context.CurrentStream.LoadHandle<DataRow>("ParentRow", out mParentRow);
                    break;

                // Unknown versions read nothing, leaving the fields as the activation constructor
                // left them, with the lists still null.
                default:
                    break;
            }
        }

        #endregion
    }
}
