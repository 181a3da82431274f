using System.Collections.Generic;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Freeway.Components.FITag;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;

namespace Autodesk.Catalyst.Freeway.Components.FIFreeformCommonModel
{
/// <summary>
/// Follows entities of a document through edits: a tracked tag keeps pointing at its entity even
/// when the entity is given a new tag.
/// </summary>
public class EntitiesTracker
{
    private FreewayDocument mDocument;
    private Dictionary<TagIdType, long> mTracked = new Dictionary<TagIdType, long>();

    public EntitiesTracker( FreewayDocument document )
    {
        mDocument = document;
    }

    public void Clear()
    {
        mTracked.Clear();
    }

    /// <summary>
    /// Starts tracking the entity the tag stands for; a tag that stands for nothing is not tracked.
    /// </summary>
    public unsafe void CreateTrackInstEnt( TagIdType tagId )
    {
        void* entity = FITagUtil.FIGetEdgeFromTag( tagId );
        if ( entity == null )
        {
            entity = FITagUtil.FIGetFaceFromTag( tagId );
        }
        if ( entity == null )
        {
            entity = FITagUtil.FIGetVertexFromTag( tagId );
        }
        if ( entity == null )
        {
            entity = FITagUtil.FIGetBodyFromTag( tagId );
        }
        if ( entity != null )
        {
            mTracked[ tagId ] = (long)entity;
        }
    }

    public void CreateTrackInstEnt( List<TagIdType> tagIds )
    {
        foreach ( TagIdType tagId in tagIds )
        {
            CreateTrackInstEnt( tagId );
        }
    }

    public bool Contains( TagIdType tagId )
    {
        return tagId != null && mTracked.ContainsKey( tagId );
    }

    /// <summary>
    /// The tag the tracked entity has now; an untracked tag, or an entity that lost its tag, gives
    /// the tag back as it was.
    /// </summary>
    public unsafe TagIdType GetUpdatedTagId( TagIdType tagId )
    {
        long entity;
        if ( tagId != null && mTracked.TryGetValue( tagId, out entity ) )
        {
            TagIdType current = FITagUtil.FIGetEntityTag( (void*)entity );
            if ( current != null )
            {
                return current;
            }
        }
        return tagId;
    }

    /// <summary>
    /// The document's entity for the tracked tag, under its current tag.
    /// </summary>
    public Entity GetEntity( TagIdType tagId )
    {
        return mDocument.GetEntityFromTag( GetUpdatedTagId( tagId ) );
    }
}
}
