using System.Collections.Generic;
using System.Text;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Freeway.Components.FITag;

namespace Autodesk.Catalyst.Freeway.PlugIns.Objects
{
    /// <summary>
    /// Storage object holding the keyword categories and, per tag id, the keywords attached in each
    /// category.
    /// </summary>
    public class FreewayKeywords : StorageObject
    {
        StorageObjectHandle<FreewayDocument> mDocument;    

        //contains a list of all keyword types that exist
        List<string> mUserTags;

        //For each tag id, we have a dictionary of keyword type -> list of keywords. e.g.
        /*
         0x001 ->
                  Tag -> Primary, Secondary
                  System -> Sidewalk, Roadbed, etc.
         0x002 ->
                  Tag -> Secondary
                  System -> Median
         */
        Dictionary<TagIdType, Dictionary<string, List<string>>> mKeywordsDatabase;

        /// <summary>
        /// Takes the storage provider from the owning document, so this object is stored through
        /// the same provider as that document.
        /// </summary>
        public FreewayKeywords(FreewayDocument freewayDocument)
            : base(((StorageObject)freewayDocument)._StorageProvider)
        {
            // Assigning the document relies on a conversion to a storage handle rather than
            // keeping a direct reference.
            mDocument = freewayDocument;

            //Always start off with System keywords
            mUserTags = new List<string>();
            // "System" is always the first category, at index 0, before any user categories.
            mUserTags.Add("System");

            mKeywordsDatabase = new Dictionary<TagIdType, Dictionary<string, List<string>>>();
        }

        /// <summary>
        /// Used when the type is created through registered type activation rather than from a
        /// document.
        /// </summary>
        public FreewayKeywords(IRegisteredTypeActivationContext context)
            : base(context)
        { }

        public void AddKeywordToTopology(TagIdType topologyId, string userTag, string keyword)
        {
        }

        public override void Save(IStorageContext context)
        {
            // The handle is written under the key "FreewayDocument", so reading it back must use
            // the same key.
            context.CurrentStream.SaveHandle<FreewayDocument>("FreewayDocument", mDocument);
        }

        public override void Load(IStorageContext context)
        {
        }

        public virtual string DebugDump()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("Keybwords dump mechanism");
            return sb.ToString();
        }
    }
}
