namespace Autodesk.Catalyst.Components.Interfaces.Framework
{
	/// <summary>
	/// A report of progress, handed to the progress handler.
	/// </summary>
	public class ProgressReport
	{
	}

	/// <summary>
	/// How progress is shown while an operation runs.
	/// </summary>
	public class ProgressAndAbortSettings
	{
	}

	public enum ProgressAbortType
	{
		UserCancel
	}

	public enum UserOperationResult
	{
		None
	}

	/// <summary>
	/// Why an operation is aborted, with the title and text shown to the user.
	/// </summary>
	public class AbortInformation
	{
		public AbortInformation(ProgressAbortType abortType, string title, string text)
		{
			this.mAbortType = abortType;
			this.mTitle = title;
			this.mText = text;
		}

		public ProgressAbortType AbortType
		{
			get
			{
				return this.mAbortType;
			}
		}

		public string Title
		{
			get
			{
				return this.mTitle;
			}
		}

		public string Text
		{
			get
			{
				return this.mText;
			}
		}

		private ProgressAbortType mAbortType;

		private string mTitle;

		private string mText;
	}
}
