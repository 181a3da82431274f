using System.Collections.Generic;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Freeway.CommandFramework;
using Autodesk.Catalyst.Freeway.PlugIns.BodyModificationCommands;

using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;
using IFrameworkSettings = Autodesk.Catalyst.Components.Interfaces.Framework.IFrameworkSettings;

namespace Autodesk.Catalyst.Freeway.UI.BodyModificationCommands.PlugIn
{
   /// <summary>
   /// The body modification commands plug-in. The host activates it and asks it to create its
   /// commands, which it registers with the application's command manager by their identifiers.
   /// </summary>
   public class FreewayBodyModificationCommandsPlugIn : IPlugIn
   {
      #region Private Members

      /// <summary>
      /// A reference to the Catalyst framework Application.
      /// </summary>
      private Application mApplication;

      /// <summary>
      /// The commands this plug-in registered, removed again when the host destroys them.
      /// </summary>
      private List<FreewayCommand> mCommands = new List<FreewayCommand>();

      #endregion  // Private Members

      #region IPlugIn Members

      string IPlugIn.UniqueIdentifier
      {
         get
         {
            // The name the interactors give as their PluginName.
            return "FreewayBodyModificationCommandsPlugIn";
         }
      }

      PlugInFlags IPlugIn.Flags
      {
         get
         {
            return PlugInFlags.AllowMultiple;
         }
      }

      void IPlugIn.OnActivate(IApplication application)
      {
         // Get a reference to the Application.
         mApplication = application as Application;
      }

      void IPlugIn.OnDeactivate()
      {
         mApplication = null;
      }

      void IPlugIn.OnCreateCommands()
      {
         mCommands.Add(new BooleanCommand(mApplication));
         mCommands.Add(new DraftFaceCommand(mApplication));
         mCommands.Add(new EnclosureCommand(mApplication));
         mCommands.Add(new FreewayEditEdgeCommand(mApplication));
         mCommands.Add(new FreewayEdgeEvaluationCommand(mApplication));
         mCommands.Add(new FreewayFormSymmetryCommand(mApplication));
         mCommands.Add(new FreewayInsertEdgeCommand(mApplication));
         mCommands.Add(new FreewayMoveCommand(mApplication));
         mCommands.Add(new FreewayPlanarizeCommand(mApplication));
         mCommands.Add(new FreewayScaleCommand(mApplication));
         mCommands.Add(new MaterialCommand(mApplication));

         foreach (FreewayCommand command in mCommands)
         {
            mApplication.CommandManager.Commands[command.UniqueIdentifier] = command;
         }
      }

      void IPlugIn.OnDestroyCommands()
      {
         foreach (FreewayCommand command in mCommands)
         {
            mApplication.CommandManager.Commands.Remove(command.UniqueIdentifier);
         }
         mCommands.Clear();
      }

      void IPlugIn.OnCreateUI()
      {
      }

      void IPlugIn.OnDestroyUI()
      {
      }

      /// <summary>
      /// Get the registered type factories.
      /// </summary>
      Autodesk.Catalyst.Components.Interfaces.Types.RegisteredTypeFactories IPlugIn.RegisteredTypeFactories
      {
         get
         {
            // No type factories are provided.
            return null;
         }
      }

      /// <summary>
      /// Create the properties UI for this plug in.
      /// </summary>
      /// <param name="propUI">The custom properties UI interface.</param>
      void IPlugIn.OnCreatePropertiesUI(IPropertyUI propUI)
      {
      }

      /// <summary>
      /// Accessor for plug in settings.
      /// </summary>
      IFrameworkSettings IPlugIn.Settings
      {
         get
         {
            return null;
         }
      }

      #endregion // IPlugIn Members
   }
}
