using System;
using Autodesk.Catalyst.Components.Interfaces.Framework;

namespace Autodesk.Catalyst.Components.Interfaces.Controls.Handlers
{
	/// <summary>
	/// Shows the progress of a long operation and lets the user cancel it.
	/// </summary>
	public interface IProgressAndAbortHandler
	{
		event EventHandler OnUserCancel;

		void OnBeginProgressReporting(ProgressAndAbortSettings settings);

		void OnShowDialog();

		void OnProgressReport(ProgressReport report);

		void OnEndProgressReport();

		UserOperationResult OnAbort(AbortInformation abortInfo);
	}
}
