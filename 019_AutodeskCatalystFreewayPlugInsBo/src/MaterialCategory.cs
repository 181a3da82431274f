/*
 * Holds a category name and the distinct material internal names added to it, kept in the order
 * they were first added.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Catalyst.Freeway.PlugIns.BodyModificationCommands
{
    public class MaterialCategory
    {
        string mCategoryName = string.Empty;
        List<String> mMaterialInternalNames;
        public MaterialCategory(string categoryName)
        {
            mCategoryName = categoryName;
            mMaterialInternalNames = new List<string>();
        }
        public void AddMaterial(string materialName)
        {
            // The check uses ordinal string equality, so adding "Steel" twice keeps one entry
            // while "steel" is kept as a separate one.
            if (!mMaterialInternalNames.Contains(materialName))
            {
                mMaterialInternalNames.Add(materialName);
            }
        }
        public string CategoryName
        {
            get
            {
                return mCategoryName;
            }
            set
            {
                mCategoryName = value;
            }
        }
        /// <summary>
        /// Returns the live list, so items added through it skip the duplicate check in
        /// AddMaterial.
        /// </summary>
        public List<string> MaterialInternalNames
        {
            get
            {
                return mMaterialInternalNames;
            }
        }
    }
}
