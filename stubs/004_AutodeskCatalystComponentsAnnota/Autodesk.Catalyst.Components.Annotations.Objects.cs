// Stand-in for the platform's annotation objects (callouts with their leaders and arrowheads, labels and
// their shapes, text and image blocks, table annotations with their canvas rows, columns and cells, the
// detail-view masks and windows), compiled into part 004 because they hold that part's own leaders and
// events and are drawn by its graphics factories, as the platform's objects are; not the real API. They
// keep what is set on them; a display node whose factory is the platform's keeps the factory set on it.
using System;
using System.Collections.Generic;
using System.Drawing;
using Autodesk.Catalyst.Components.Annotations.Events;
using Autodesk.Catalyst.Components.Annotations.Graphics;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Profiles.Objects;

namespace Autodesk.Catalyst.Components.Annotations.Objects
{
    public enum LeaderType
    {
        Straight,
        Elbow,
    }

    /// <summary>A view of part of the model shown beside it.</summary>
    public partial interface IAuxiliaryView
    {
    }

    /// <summary>Base of the annotations of a model document.</summary>
    public abstract partial class Annotation : StorageObject, ITraitOwner
    {
        private readonly List<ITrait> mTraits = new List<ITrait>();

        protected Annotation(ModelDocument document) : base(document._StorageProvider)
        {
            Document = document;
            Visibility = true;
        }

        public ModelDocument Document { get; private set; }
        public bool Visibility { get; set; }
        public List<ITrait> Traits { get { return mTraits; } }
        IEnumerable<ITrait> ITraitOwner.Traits { get { return mTraits; } }
    }

    public partial class Callout : Annotation, IDisplayNode
    {
        public Callout(ModelDocument document, Application application) : base(document)
        {
            Application = application;
            CalloutEvents = new CalloutEvents(application);
            Leaders = new Leaders(this);
        }

        public Application Application { get; private set; }
        public CalloutEvents CalloutEvents { get; private set; }
        public Leaders Leaders { get; private set; }
        public Shape Shape { get; set; }
        public bool AlwaysOnTop { get; set; }
        public bool AutoFit { get; set; }
        public bool LockPosition { get; set; }
        public Guid OcclusionGroupID { get; set; }
        public Color LineColor { get; set; }
        public float LineWeight { get; set; }
        public bool Halo { get; set; }
        public float HaloGap { get; set; }
        public Guid HaloOcclusionGroupID { get; set; }
        public IDisplayNodeGraphicsFactory GraphicsFactory { get { return CalloutGraphicsFactory.Instance; } }
        public IStorageObject GraphicsCache { get; set; }
    }

    public partial class Leader : StorageObject, IDisplayNode, ITraitOwner
    {
        public Leader(Callout callout, Point3d startPoint, Point3d endPoint, Guid arrowHead) : base(callout._StorageProvider)
        {
            Callout = callout;
            StartPoint = startPoint;
            EndPoint = endPoint;
            ArrowHead = arrowHead;
        }

        public Callout Callout { get; private set; }
        public Point3d StartPoint { get; set; }
        public Point3d MiddlePoint { get; set; }
        public Point3d EndPoint { get; set; }
        public Guid ArrowHead { get; private set; }
        public LeaderType LeaderType { get; set; }
        public IDisplayNodeGraphicsFactory GraphicsFactory { get; set; }
        public IStorageObject GraphicsCache { get; set; }
        public IEnumerable<ITrait> Traits { get { return new ITrait[0]; } }
    }

    public partial class Arrowhead : IDisplayNode
    {
        public Arrowhead(Leader leader) { Leader = leader; }

        public Leader Leader { get; private set; }
        public IDisplayNodeGraphicsFactory GraphicsFactory { get { return ArrowheadGraphicsFactory.Instance; } }
        public IStorageObject GraphicsCache { get; set; }
    }

    public partial class Arrow
    {
    }

    public partial class Label : Annotation
    {
        public Label(ModelDocument document) : base(document) { }

        public Shape Shape { get; set; }
        public Point3d Position { get; set; }
        public Color FillColor { get; set; }
        public Color LineColor { get; set; }
        public float LineWeight { get; set; }
        public bool NoBorder { get; set; }
    }

    public partial class ImageLabel : Label
    {
        public ImageLabel(ModelDocument document) : base(document) { }
    }

    public partial class TrailAnnotation
    {
    }

    public partial class Shape : IDisplayNode, ITraitOwner
    {
        public Annotation Annotation { get; set; }
        public Profile Profile { get; set; }
        public TextBlock TextBlock { get; set; }
        public ImageBlock ImageBlock { get; set; }
        public IDisplayNodeGraphicsFactory GraphicsFactory { get; set; }
        public IStorageObject GraphicsCache { get; set; }
        public IEnumerable<ITrait> Traits { get { return new ITrait[0]; } }
    }

    /// <summary>The text of a text block, as RTF.</summary>
    public partial class FormattedText
    {
        public string Message { get; set; }
    }

    public partial class TextBlock : StorageObject, IDisplayNode
    {
        public TextBlock(IStorageProvider provider) : base(provider) { Text = new FormattedText(); }

        public FormattedText Text { get; private set; }
        public Point3d Position { get; set; }
        public System.Drawing.Size Size { get; set; }
        public int SizeRecomputations { get; private set; }
        public IDisplayNodeGraphicsFactory GraphicsFactory { get; set; }
        public IStorageObject GraphicsCache { get; set; }

        public void RecomputeSizeWithoutRenderer() { SizeRecomputations++; }
    }

    public partial class ImageBlock : ITraitOwner
    {
        public Shape Shape { get; set; }
        public Texture Texture { get; set; }
        public Point3d Position { get; set; }
        public Profile Profile { get; set; }
        public IEnumerable<ITrait> Traits { get { return new ITrait[0]; } }
    }

    public partial class TableAnnotation : Annotation, IDisplayNode
    {
        private readonly Dictionary<long, CanvasCell> mCells = new Dictionary<long, CanvasCell>();
        private readonly List<CanvasColumn> mHiddenColumns = new List<CanvasColumn>();

        public TableAnnotation(ModelDocument document) : base(document)
        {
            CanvasRows = new CanvasRows();
            TableView = new TableView();
        }

        public CanvasRows CanvasRows { get; set; }
        public TableView TableView { get; private set; }
        public Point2d WindowPosition { get; set; }
        public IDisplayNodeGraphicsFactory GraphicsFactory { get; set; }
        public IStorageObject GraphicsCache { get; set; }

        public void SetCell(int rowID, int columnID, CanvasCell cell) { mCells[((long)rowID << 32) | (uint)columnID] = cell; }

        public CanvasCell GetCell(int rowID, int columnID)
        {
            CanvasCell cell;
            mCells.TryGetValue(((long)rowID << 32) | (uint)columnID, out cell);
            return cell;
        }

        public void Hide(CanvasColumn column) { mHiddenColumns.Add(column); }
        public bool IsVisible(CanvasColumn column) { return !mHiddenColumns.Contains(column); }
    }

    public partial class TableView
    {
        private readonly List<ViewRow> mRows = new List<ViewRow>();

        public List<ViewRow> Rows { get { return mRows; } }
        public ViewColumn ThumbnailColumn { get; set; }
    }

    public partial class ViewColumn
    {
        public int ColumnID { get; set; }
    }

    public partial class ViewRow
    {
        public int RowID { get; set; }
        public Bitmap Thumbnail { get; set; }

        public Bitmap GetThumbnail() { return Thumbnail; }
    }

    public partial class CanvasRows
    {
        private readonly Dictionary<int, CanvasRow> mRows = new Dictionary<int, CanvasRow>();

        public void Add(CanvasRow row) { mRows[row.RowID] = row; }

        public CanvasRow GetRow(int rowID)
        {
            CanvasRow row;
            mRows.TryGetValue(rowID, out row);
            return row;
        }
    }

    public partial class CanvasRow : StorageObject
    {
        public CanvasRow(TableAnnotation tableAnnotation, int rowID) : base(tableAnnotation._StorageProvider)
        {
            TableAnnotation = tableAnnotation;
            RowID = rowID;
        }

        public TableAnnotation TableAnnotation { get; private set; }
        public int RowID { get; private set; }
        public ViewRow ViewRow { get; set; }
    }

    public partial class CanvasCell : StorageObject
    {
        public CanvasCell(TableAnnotation tableAnnotation, int rowID, int columnID) : base(tableAnnotation._StorageProvider)
        {
            TableAnnotation = tableAnnotation;
            RowID = rowID;
            ColumnID = columnID;
        }

        public TableAnnotation TableAnnotation { get; private set; }
        public int RowID { get; private set; }
        public int ColumnID { get; private set; }
        public CanvasRow CanvasRow { get; set; }
        public object Representor { get; set; }
    }

    public partial class CanvasColumn : StorageObject, IDisplayNode
    {
        public CanvasColumn(TableAnnotation tableAnnotation, TextBlock textBlock) : base(tableAnnotation._StorageProvider)
        {
            TableAnnotation = tableAnnotation;
            TextBlock = textBlock;
        }

        public TableAnnotation TableAnnotation { get; private set; }
        public TextBlock TextBlock { get; private set; }
        public IDisplayNodeGraphicsFactory GraphicsFactory { get { return CanvasColumnGraphicsFactory.Instance; } }
        public IStorageObject GraphicsCache { get; set; }
    }

    public partial class CanvasColumns : StorageObject, IDisplayNode
    {
        private readonly List<CanvasColumn> mChildren = new List<CanvasColumn>();

        public CanvasColumns(IStorageProvider provider) : base(provider) { }

        public List<CanvasColumn> Children { get { return mChildren; } }
        public IDisplayNodeGraphicsFactory GraphicsFactory { get { return CanvasColumnsGraphicsFactory.Instance; } }
        public IStorageObject GraphicsCache { get; set; }
    }

    /// <summary>The preview image of a detail view shown in a table cell.</summary>
    public partial class CanvasCellPreviewDetailViewRepresentor : StorageObject, IDisplayNode
    {
        public CanvasCellPreviewDetailViewRepresentor(CanvasCell canvasCell, ModelDocument document) : base(document._StorageProvider)
        {
            CanvasCell = canvasCell;
            ModelDocument = document;
        }

        public CanvasCell CanvasCell { get; private set; }
        public ModelDocument ModelDocument { get; private set; }
        public Point3d Position { get; set; }
        public System.Drawing.Size Size { get; set; }
        public Bitmap PreviewImage { get; set; }
        public int PreviewImageUpdates { get; private set; }
        public IDisplayNodeGraphicsFactory GraphicsFactory { get { return PreviewDetailViewGraphicsFactory.Instance; } }
        public IStorageObject GraphicsCache { get; set; }

        public void UpdatePreviewImage(bool rebuild, bool notify, bool redraw) { PreviewImageUpdates++; }
    }

    public partial class DetailViewSnapshot : StorageObject
    {
        public DetailViewSnapshot(IStorageProvider provider) : base(provider) { }
    }

    public partial class DetailViewMask : IDisplayNode
    {
        public DetailViewMask(ModelDocument document, DetailViewVisibleWindow window)
        {
            Document = document;
            DetailViewVisibleWindow = window;
            Visible = true;
        }

        public ModelDocument Document { get; private set; }
        public DetailViewVisibleWindow DetailViewVisibleWindow { get; private set; }
        public bool Visible { get; set; }
        public IDisplayNodeGraphicsFactory GraphicsFactory { get { return DetailViewMaskGraphicsFactory.Instance; } }
        public IStorageObject GraphicsCache { get; set; }
    }

    public partial class DetailViewVisibleWindow : IDisplayNode
    {
        public Guid MaskOcclusionGUID { get; set; }
        public Profile Profile { get; set; }
        public Point2d Position { get; set; }
        public IDisplayNodeGraphicsFactory GraphicsFactory { get { return DetailViewVisibleWindowGraphicsFactory.Instance; } }
        public IStorageObject GraphicsCache { get; set; }
    }

    public partial class PreviewDetailViewVisibleWindow : IDisplayNode
    {
        public Guid MaskOcclusionGuid { get; set; }
        public Profile Profile { get; set; }
        public Point2d Position { get; set; }
        public IDisplayNodeGraphicsFactory GraphicsFactory { get { return PreviewDetailViewVisibleWindowGraphicsFactory.Instance; } }
        public IStorageObject GraphicsCache { get; set; }
    }
}
