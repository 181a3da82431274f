using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework;

using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;
using IFrameworkSettings = Autodesk.Catalyst.Components.Interfaces.Framework.IFrameworkSettings;

using FreewaySelectAreaBehavior = Autodesk.Catalyst.Freeway.CommandFramework.SelectAreaBehavior;

namespace Autodesk.Catalyst.Freeway.UI.CommandFramework
{
   /// <summary>
   /// This is the command framework plugin.  It contains commands that are generic to 
   /// the Catalyst framework.
   /// </summary>
   public class CommandFrameworkPlugIn : IPlugIn
   {
      #region Private Members

      /// <summary>
      /// A reference to the Catalyst framework Application.
      /// </summary>
      private Application mApplication;

      /// <summary>
      /// An instance of a class which handles the creation of commands which are activated when 
      /// an area is selected.
      /// </summary>
      private FreewaySelectAreaBehavior mSelectAreaBehavior;

      #endregion  // Private Members

      #region IPlugIn Members

      string IPlugIn.UniqueIdentifier
      {
         get
         {
            // Fixed identifier for the plug-in.
            return "CommandFrameworkPlugIn";
         }
      }

      PlugInFlags IPlugIn.Flags
      {
         get
         {
            // More than one instance of this plug-in may be loaded.
            return PlugInFlags.AllowMultiple;
         }
      }

      void IPlugIn.OnActivate(IApplication application)
      {
         // Get a reference to the Application.
         mApplication = application as Application;

         // The area-selection behaviour lives only between OnActivate and OnDeactivate.
         mSelectAreaBehavior = new FreewaySelectAreaBehavior(mApplication);

         // Activate the behavior
         mSelectAreaBehavior.Activate();
      }

      void IPlugIn.OnDeactivate()
      {
         // Deactivate the behavior
         mSelectAreaBehavior.DeActivate();

         // Release the behavior
         mSelectAreaBehavior = null;
      }

      void IPlugIn.OnCreateCommands()
      {
        
      }

      void IPlugIn.OnDestroyCommands()
      {
         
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
            // No type factories or settings are provided.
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
