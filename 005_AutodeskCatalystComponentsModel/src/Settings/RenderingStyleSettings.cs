using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Names;

namespace Autodesk.Catalyst.Components.Model.Settings
{
    /// <summary>
    /// Settings class for RenderingStyle saving and loading.
    /// </summary>
    public class RenderingStyleSettings : DocumentSettings
    {
        const int FAVORITECOUNT = 5;
        StorageObjectHandle<Document> m_document;

        List<RenderingStyleHandle> m_favoriteStyles;

        List<string> m_favoriteStyleStrings;

        bool m_isDirty;
        
        /// <summary>
        /// Maintains an instance of RenderingStyleSettings associated with the document.
        /// </summary>
        /// <param name="doc">Document associated with this RenderingStyleSettings.</param>
        /// <returns>Instance of RenderingStyleSettings associated with the passed document.</returns>
        public static RenderingStyleSettings GetFor(Document doc)
        {
            RenderingStyleSettings settings = null;
            // Settings stored under the old identifier are reused and added again under the
            // current one. If neither identifier is present, new settings are created for the
            // document.
            if (!doc.Settings.Contains(Interfaces.Names.Settings.RenderingSettings.UniqueIdentifier))
            {
                if (doc.Settings.Contains(Interfaces.Names.Settings.RenderingSettings.UniqueIdentifierOld))
                    settings = doc.Settings[Interfaces.Names.Settings.RenderingSettings.UniqueIdentifierOld] as RenderingStyleSettings;
                else
                    settings = new RenderingStyleSettings(doc);
                doc.Settings.Add(settings);
            }
            else
            {
                // The cast gives null if the stored object is a different settings type.
                settings = doc.Settings[Interfaces.Names.Settings.RenderingSettings.UniqueIdentifier] as RenderingStyleSettings;
            }
            return settings;
        }

        /// <summary>
        /// Names of the favorite styles. Rebuilt from the favorite style handles when they are available,
        /// otherwise holds the names read during loading.
        /// </summary>
        List<string> FavoriteStyleStrings
        {
            get
            {
                if (FavoriteStyles != null)
                {
                    // While handles are available, the names are rebuilt from them on every read,
                    // so the saved names follow the current order, most recent first.
                    m_favoriteStyleStrings = new List<string>();
                    foreach (var favoriteStyle in FavoriteStyles)
                        m_favoriteStyleStrings.Add(favoriteStyle.Style.Name);
                }
                // Before the handles are built, this returns the names read by Load, or null if
                // none were loaded.
                return m_favoriteStyleStrings;
            }
            set
            {
                m_favoriteStyleStrings = value;
            }
        }

        /// <summary>
        /// Provides the list of favorite styles.  
        /// If no style names have been loaded, the first 5 styles from the DocumentSettigns will be returned instead.
        /// This will only return styles available from the RenderingService.  
        /// If there are favorites that are not available they will not be the same length as the RenderingStyle list available on the DocumentSettings.
        /// </summary>
        public List<RenderingStyleHandle> FavoriteStyles
        {
            get
            {
                var document = m_document.Target;
                // The list is built once, on first access, after the document has its style
                // handles. Until then it stays null and callers get null.
                if (m_favoriteStyles == null && document != null && document.RenderingStyleHandles != null)
                {
                    m_favoriteStyles = new List<RenderingStyleHandle>();
                    if (m_favoriteStyleStrings != null)
                    {
                        for (int i = 0; i < m_favoriteStyleStrings.Count; i++)
                        {
                            foreach (var rndStyle in document.RenderingStyleHandles)
                            {
                                // Favorites are matched to handles by style name, and the first
                                // handle with that name wins. Names with no matching style are
                                // dropped, so the list can be shorter than the saved names.
                                if (rndStyle.Style != null && rndStyle.Style.Name == m_favoriteStyleStrings[i])
                                {
                                    m_favoriteStyles.Add(rndStyle);
                                    break;
                                }
                            }
                        }
                    }
                    else //no strings, default to first 5 styles.
                    {
                        int j = 0;
                        foreach (var rndStyle in document.RenderingStyleHandles)
                        {
                            if (j == FAVORITECOUNT) { break; }
                            if (rndStyle.Style == null) { continue; }
                            m_favoriteStyles.Add(rndStyle);
                            ++j;
                        }
                    }
                    // A freshly built list already matches the document, so any earlier dirty flag
                    // is cleared.
                    m_isDirty = false;
                }
                if (m_isDirty)
                {
                    // Walks backwards so RemoveAt does not shift entries that are still to be
                    // checked. This pass runs only after SetDirty, so a style removed from the
                    // document stays listed until SetDirty is called.
                    for (var i = m_favoriteStyles.Count - 1; i >= 0; i--)
                        if (!document.RenderingStyleHandles.Contains(m_favoriteStyles[i]))
                            m_favoriteStyles.RemoveAt(i);
                    m_isDirty = false;
                    // Refills from the document's style order, skipping styles already listed,
                    // until there are 5. With 2 favorites left and styles A, B, C, D present, the
                    // first three not already listed are appended.
                    if (m_favoriteStyles.Count < FAVORITECOUNT)
                    {
                        foreach (var rndStyle in document.RenderingStyleHandles)
                        {
                            if (rndStyle.Style != null && !m_favoriteStyles.Contains(rndStyle))
                                m_favoriteStyles.Add(rndStyle);
                            if (m_favoriteStyles.Count == FAVORITECOUNT)
                                break;
                        }
                    }
                }
                return m_favoriteStyles;
            }
        }

        /// <summary>
        /// Flags the current store as dirty.
        /// </summary>
        public void SetDirty()
        {
            m_isDirty = true;
        }

        /// <summary>
        /// Keeps the latest added or selected favorite first and the favorite list at 5 entries
        /// </summary>
        public RenderingStyleHandle LatestSetStyle
        {
            get
            {
                // Throws if there are no favorites, and fails on a null reference if the list has
                // not been built yet.
                return FavoriteStyles[0];
            }
            set
            {
                if (value != null)
                {
                    // Every access to FavoriteStyles can first run the rebuild or cleanup above,
                    // so the index and the list used below come from the same, already refreshed
                    // list.
                    var index = FavoriteStyles.IndexOf(value);
                    if(index < 0)// if it is not in favorites insert at position 0
                    {
                        // A new style goes to the front. If that makes 6 entries, the last one is
                        // dropped. With fewer than 5 favorites, the list just grows.
                        FavoriteStyles.Insert(0, value);
                        if (FavoriteStyles.Count > FAVORITECOUNT) 
                        {
                            FavoriteStyles.RemoveAt(FavoriteStyles.Count-1);
                        }
                        
                    }
                    else if(index > 0)
                    {
                        FavoriteStyles.RemoveAt(index);
                        FavoriteStyles.Insert(0, value);//inserts the new favorite at beginning of list
                    }
                }
            }
        }

        /// <summary>
        /// Indicates the default unique identifier for an instance of the RenderingStyleSettings settings object.
        /// </summary>
        public override string UniqueIdentifier
        {
            get { return Interfaces.Names.Settings.RenderingSettings.UniqueIdentifier; }
        }

        /// <summary>
        /// Constructor for <c>RenderingStyleSettings</c> that is createad on a <c>Document</c>
        /// </summary>
        /// <param name="document">The <c>Document</c> that these settings pertain to</param>
        public RenderingStyleSettings(Document document) : base(document)
        {
            m_document = document;
        }

        /// <summary>
        /// Constructor for <c>RenderingStyleSettings</c>
        /// </summary>
        /// <param name="context">The context of construction</param>
        public RenderingStyleSettings(IRegisteredTypeActivationContext context) : base(context) { }

        /// <summary>
        /// Overriden method to save information about the <c>RenderingStyleSettings</c>
        /// </summary>
        /// <param name="context">The <c>StorageContext</c> of the Save routine</param>
        public override void Save(IStorageContext context)
        {
            // The base settings are saved inside a "Settings" section. Load reads the same layout,
            // so the two methods must keep the same key names and order.
            context.CurrentStream.PushBase("Settings");
            base.Save(context);
            context.CurrentStream.PopBase();
            // The key is written as "FavoriteRenderyingStyles" and Load reads that exact spelling,
            // so changing it here alone would break loading of saved documents.
            context.CurrentStream.SaveListBase<string>("FavoriteRenderyingStyles", FavoriteStyleStrings);
            context.CurrentStream.SaveHandle<Document>("Document", m_document);
        }

        /// <summary>
        /// Overriden method to load information about the <c>RenderingStyleSettings</c>
        /// </summary>
        /// <param name="context">The <c>StorageContext</c> of the Load routine</param>
        public override void Load(IStorageContext context)
        {
            var version = context.CurrentObject.StorageObjectVersion;
            // Only storage version 0 is read. For any other version nothing is loaded, and the
            // document handle and names stay unset.
            if (0 == version)
            {
                context.CurrentStream.PushBase("Settings");
                base.Load(context);
                context.CurrentStream.PopBase();
                // Only names are restored. The handles are matched to them later, on the first
                // read of FavoriteStyles.
                context.CurrentStream.LoadListBase<string>("FavoriteRenderyingStyles", out m_favoriteStyleStrings);
                context.CurrentStream.LoadHandle<Document>("Document", out m_document);
            }
        }
    }
}
