/*
 * Wraps a progress-and-abort handler for one long operation. BeginProgressReporting subscribes to
 * the handler's user-cancel event and shows its dialog, progress reports pass straight through,
 * and EndProgressReporting closes it. Abort requests are held in AbortInfo, set either by the
 * caller or by the cancel event. DoAbort hands them to the handler and stores its answer in
 * UserOperationResult. Canceled separately polls the window message queue for an Escape key press.
 */
using System;
using Autodesk.Catalyst.Components.Interfaces.Controls.Handlers;
using Autodesk.Catalyst.Components.Interfaces.Properties;
using Autodesk.Catalyst.Components.Core;

namespace Autodesk.Catalyst.Components.Interfaces.Framework
{
	public class ProgressAndAbort
	{
		public ProgressAndAbort(IProgressAndAbortHandler progressAndAbortHandler)
		{
			this.mProgressAndAbortHandler = progressAndAbortHandler;
			this.mProgressReport = new ProgressReport();
		}

		public bool Canceled
		{
			get
			{
				Win32.MSG lpMsg = default(Win32.MSG);
				// Looks only at messages 256 to 265 for the active window. With the remove flag 1
				// it takes the first one off the queue whether or not it matches. Message 256 with
				// wParam 27 is an Escape key-down.
				bool flag = Win32.User32.PeekMessage(ref lpMsg, Win32.User32.GetActiveWindow(), 256U, 265U, 1U);
				if (flag)
				{
					if (lpMsg.message == 256 && lpMsg.wParam == 27)
					{
						return true;
					}
				}
				return false;
			}
		}

		public ProgressReport ProgressReport
		{
			get
			{
				return this.mProgressReport;
			}
		}

		public ProgressAndAbortSettings Settings
		{
			get
			{
				return this.mSettings;
			}
		}

		public UserOperationResult UserOperationResult
		{
			get
			{
				return this.mUserOperationResult;
			}
		}

		public IProgressAndAbortHandler ProgressHandler
		{
			get
			{
				return this.mProgressAndAbortHandler;
			}
		}

		public AbortInformation AbortInfo
		{
			get
			{
				return this.mAbortInfo;
			}
			set
			{
				this.mAbortInfo = value;
			}
		}

		public void SendProgressReport(ProgressReport report)
		{
			this.mProgressAndAbortHandler.OnProgressReport(report);
		}

		public void BeginProgressReporting(ProgressAndAbortSettings settings)
		{
			if (settings == null)
			{
				// Null settings leave the handler unsubscribed and the dialog hidden.
				return;
			}
			this.mSettings = settings;

			this.mProgressAndAbortHandler.OnUserCancel += new EventHandler(this.progressDialog_UserCancelEvent);
			this.mProgressAndAbortHandler.OnBeginProgressReporting(settings);
			this.mProgressAndAbortHandler.OnShowDialog();
		}

		public void Abort()
		{
			this.DoAbort();
		}

		public void Abort(AbortInformation abortInfo)
		{
			this.AbortInfo = abortInfo;
			this.DoAbort();
		}

		public void EndProgressReporting()
		{
			this.mProgressAndAbortHandler.OnEndProgressReport();

		}

		private void progressDialog_UserCancelEvent(object sender, EventArgs e)
		{
			AbortInformation info = new AbortInformation(ProgressAbortType.UserCancel, Resource.AbortInformation_UserCancelTitle, Resource.AbortInformation_UserCancelText);
			// Cancelling only records the abort; it takes effect when Abort is next called.
			this.AbortInfo = info;
		}

		private void mBackgroundWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
		{
			this.mProgressAndAbortHandler.OnEndProgressReport();
		}

		private void DoAbort()
		{
			if (this.AbortInfo == null)
			{
				// Without pending abort info this is a no-op. Clearing it afterwards means each
				// request reaches the handler once.
				return;
			}
			this.mUserOperationResult = this.mProgressAndAbortHandler.OnAbort(this.AbortInfo);
			this.AbortInfo = null;
		}

		private ProgressReport mProgressReport;
		private IProgressAndAbortHandler mProgressAndAbortHandler;
		private ProgressAndAbortSettings mSettings;
		private AbortInformation mAbortInfo;
		private UserOperationResult mUserOperationResult = UserOperationResult.None;
	}
}
