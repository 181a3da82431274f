using System.Collections.Generic;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Freeway.CommandFramework;
using Autodesk.Catalyst.Freeway.PlugIns.BodyModificationCommands.Properties;
using Autodesk.Catalyst.Freeway.PlugIns.Objects;

using AdMaterial = Autodesk.Catalyst.Components.Interfaces.Core;
using AdProteinMatUtility = Autodesk.Catalyst.Components.ProteinMaterialUtility;

namespace Autodesk.Catalyst.Freeway.PlugIns.BodyModificationCommands
{
    /// <summary>
    /// Interactor of the material command: takes the bodies, component instances and mesh bodies
    /// to be given a material and the asset name of the material typed in its ribbon page, and on
    /// OK applies that material to each of them as one undoable step.
    /// </summary>
    internal class MaterialCommandInteractor : FreewayCmdInteractor, IContextPageDisplayer
    {
        private const string IDS_MATERIAL_SEL_STATE = "MaterialSelState";
        private const string IDS_MATERIAL_NAME_STATE = "MaterialNameState";

        public MaterialCommandInteractor(Application app, FreewayDocument doc, Command cmd)
            : base(app, doc, cmd)
        {
        }

        /// <summary>
        /// The context menu offers the command for bodies, component instances and mesh bodies.
        /// </summary>
        internal static List<SelectionStateInfo> GetSelectionCriteriaForContextInvocation()
        {
            List<SelectionStateInfo> selStateInfoList = new List<SelectionStateInfo>();
            selStateInfoList.Add(new SelectionStateInfo(SelectionCommandState.SelectionCmdStateFilter.Body |
                SelectionCommandState.SelectionCmdStateFilter.ComponentInstance |
                SelectionCommandState.SelectionCmdStateFilter.MeshBody,
                SelectionCommandState.SelectionCmdStateBodyTypeFilter.Any, true));
            return selStateInfoList;
        }

        protected override void CreateCommandStates()
        {
            SelectionCommandState selState = new SelectionCommandState(Application, this, "MaterialSelSet", true);
            selState.SetSelectionCmdStateFilter(SelectionCommandState.SelectionCmdStateFilter.Body |
                SelectionCommandState.SelectionCmdStateFilter.ComponentInstance |
                SelectionCommandState.SelectionCmdStateFilter.MeshBody);
            selState.UniqueIdentifier = IDS_MATERIAL_SEL_STATE;
            selState.MultiSelection = true;
            selState.DefaultActive = true;
            AddCommandState(selState);

            StringValueCommandState nameState = new StringValueCommandState(Application, this);
            nameState.UniqueIdentifier = IDS_MATERIAL_NAME_STATE;
            AddCommandState(nameState);
        }

        /// <summary>
        /// The asset name of the material, as typed in the ribbon.
        /// </summary>
        private string MaterialName
        {
            get { return (GetCommandState(IDS_MATERIAL_NAME_STATE) as StringValueCommandState).TextBoxText; }
        }

        /// <summary>
        /// OK is enabled once a material is named and something is selected.
        /// </summary>
        protected override bool ValidateInputsForRequest(bool preview)
        {
            SelectionCommandState selState = GetCommandState(IDS_MATERIAL_SEL_STATE) as SelectionCommandState;
            bool readyToApply = MaterialName.Length > 0 && selState.GetSelectionSet().Count > 0;
            ReadyForApply(readyToApply);
            return readyToApply;
        }

        public override void CommandStateEventSink(object sender, CommandStateEventArgs cmdEvent)
        {
            ValidateInputsForRequest(true);
        }

        /// <summary>
        /// Typing in the ribbon's text box raises no command state event, so Enter reads the typed
        /// name before it applies; with no name typed it applies nothing and the command goes on.
        /// </summary>
        protected override void OnEnterKeyDown()
        {
            ValidateInputsForRequest(false);
            base.OnEnterKeyDown();
        }

        /// <summary>
        /// Applies the named material to the selection. The material is taken from the document
        /// when it has it, and made from the system asset library otherwise.
        /// </summary>
        protected override void ExecuteRequest(bool preview, ref FreewayStatus status)
        {
            if (preview || !ValidateInputsForRequest(preview))
                return;

            FreewayDocument doc = Document as FreewayDocument;
            SelectionCommandState selState = GetCommandState(IDS_MATERIAL_SEL_STATE) as SelectionCommandState;

            List<PathedObject> pathObjs = new List<PathedObject>();
            List<AdMaterial.ProteinMaterial> materials = new List<AdMaterial.ProteinMaterial>();
            foreach (PathedObject pathObj in selState.GetSelectionSet())
            {
                pathObjs.Add(pathObj);
                // The material each had, given back on undo.
                ComponentInstance instance = pathObj.Object as ComponentInstance;
                Body body = pathObj.Object as Body;
                materials.Add(instance != null ? instance.ProteinMaterial : body != null ? body.ProteinMaterial : null);
            }

            string materialName = MaterialName;
            AdMaterial.ProteinMaterial proteinMaterial = doc.ProteinMaterials.FindByAssetDefinitionName(materialName);
            if (proteinMaterial == null)
            {
                string assetLibraryIdentifier = AdProteinMatUtility.MaterialLibraryUtil.GetSystemAssetLibraryIdentifier();
                proteinMaterial = doc.ProteinMaterials.UseSimilar(
                    new AdMaterial.ProteinMaterial(doc.ProteinMaterials, materialName, assetLibraryIdentifier));
            }

            FreewayApplyProteinMaterialTransaction applyTransaction =
                new FreewayApplyProteinMaterialTransaction(doc, pathObjs, materials, proteinMaterial);
            applyTransaction.Redo();
            doc.Draw();
        }

        #region IContextPageDisplayer Members

        /// <summary>
        /// name of the plug-in owning the interactor
        /// </summary>
        public string PluginName
        {
            get { return "FreewayBodyModificationCommandsPlugIn"; }
        }

        /// <summary>
        /// the page that holds the material name field
        /// </summary>
        public string ContextPageName
        {
            get { return BodyModificationCommandsRes.IDS_APPLY_APPEARANCE; }
        }

        #endregion IContextPageDisplayer Members
    }
}
