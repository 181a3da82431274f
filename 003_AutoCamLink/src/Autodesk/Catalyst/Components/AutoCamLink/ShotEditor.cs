using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace Autodesk.Catalyst.Components.AutoCamLink
{
    /// <summary>
    /// ShotEditor view class
    /// </summary>
    public abstract partial class ShotEditor : IDisposable
    {
        /// <summary>
        /// Every member forwards this pointer to native code without a null check.
        /// </summary>
        private unsafe ShotEditorNative* _pEditor;

        /// <summary>
        /// Sets the editor visibility
        /// </summary>
        /// <param name="visible">State of the editor</param>
        /// <returns>AutoCam internal value</returns>
        [return: MarshalAs(UnmanagedType.U1)] 
        protected abstract bool SetVisible([MarshalAs(UnmanagedType.U1)] bool visible);


        /// <summary>
        /// UpdateData
        /// </summary>
        /// <param name="saveAndValidate">Operation to perform</param>
        /// <returns>AutoCam internal value</returns>
        [return: MarshalAs(UnmanagedType.U1)] 
        protected abstract bool UpdateData([MarshalAs(UnmanagedType.U1)] bool saveAndValidate);


    /// <summary>
    /// Gets the visibility state.
    /// </summary>
    public abstract bool Visible
    {
        [return: MarshalAs(UnmanagedType.U1)]
        get;
    }

    public abstract bool IsPreviewing
    {
        [param: MarshalAs(UnmanagedType.U1)]
        set;
    }

    public abstract bool IsRecordingWalk
    {
        [param: MarshalAs(UnmanagedType.U1)]
        set;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal bool SetVisibleInt([MarshalAs(UnmanagedType.U1)] bool visible)
		{
			// Internal entry points that let native code reach the protected abstract overrides.
			return (this.SetVisible(visible));
		}

	[return: MarshalAs(UnmanagedType.U1)]
		internal bool UpdateDataInt([MarshalAs(UnmanagedType.U1)] bool saveAndValidate)
		{
			return (this.UpdateData(saveAndValidate));
		}



		public unsafe static implicit operator AutoCam.ShotEditor*(ShotEditor shotEditor)
		{
			return (AutoCam.ShotEditor*)shotEditor._pEditor;
		}

	protected unsafe Sequence Sequence_P
    {
        get // gets the sequence used by the shot editor
		{
			AutoCam.Sequence* pSequence = Module1.GetShotSequenceFromEditor(this._pEditor);
			// The wrapper is parented to this editor, so disposing it leaves the native sequence
			// alone.
			return new Sequence(this, pSequence);
		}
    }

	protected unsafe DynamicIcon2D Thumbnail
    {
        get // gets DynamicIcon to be drawn or set to represent the shot.
        {
			AutoCam.DynamicIcon2D* pIcon = Module1.GetShotIconFromEditor(this._pEditor);
			// Parented to the editor, so disposing the icon wrapper does not free the native icon.
			return new DynamicIcon2D(this, pIcon);
		}
    }



		/// <summary>
		/// Previews the shot. 
		/// </summary>
		/// <param name="looped">"True" if played shot continuously.</param>
		protected unsafe void PreviewShot([MarshalAs(UnmanagedType.U1)] bool looped)
		{
			Module1.ShotEditor_PreviewShot((AutoCam.ShotEditor*)this._pEditor, looped);
		}

		/// <summary>
		/// Resets the shot camera
		/// </summary>
		protected unsafe void ResetCamera()
		{
			Module1.ShotEditor_ResetCamera((AutoCam.ShotEditor*)this._pEditor);
		}

		/// <summary>
		/// Resets all shot parameters
		/// </summary>
		/// <returns>Returns true if reset was successful, false otherwise</returns>
		[return: MarshalAs(UnmanagedType.U1)]
		protected unsafe bool ResetParameters()
		{
			return Module1.ShotEditor_ResetParameters((AutoCam.ShotEditor*)this._pEditor);
		}

		/// <summary>
		/// Checks if the current state of app allows record walk or drag
		/// </summary>
		/// <returns>Returns true if record walk is possible, false otherwise</returns>
		[return: MarshalAs(UnmanagedType.U1)]
		protected unsafe bool CanRecordWalk()
		{
			return Module1.ShotEditor_CanRecordWalk((AutoCam.ShotEditor*)this._pEditor);
		}

		/// <summary>
		/// Record a walk to store fly active shot parameters
		/// </summary>
		protected unsafe void RecordWalk()
		{
			Module1.ShotEditor_RecordWalk((AutoCam.ShotEditor*)this._pEditor);
		}

		/// <summary>
		/// Returns true is record walk is in progress 
		/// </summary>
		/// <returns>Returns true is record walk is in progress </returns>
		[return: MarshalAs(UnmanagedType.U1)]
		protected unsafe bool GetIsRecordingWalk()
		{
			return Module1.ShotEditor_GetIsRecordingWalk((AutoCam.ShotEditor*)this._pEditor);
		}

		/// <summary>
		/// Cancel record walk
		/// </summary>
		protected unsafe void CancelRecordWalk()
		{
			Module1.ShotEditor_CancelRecordWalk((AutoCam.ShotEditor*)this._pEditor);
		}


	/// <summary>
	/// Sets the storyboard the editor works with.
	/// </summary>
	/// <param name="storyboard"></param>
	public unsafe void SetStoryboard(Storyboard storyboard)
	{
		Module1.ShotEditor_SetStoryboard((AutoCam.ShotEditor*)this._pEditor, storyboard);
	}

	/// <summary>
	/// Gets the editor's current shot.
	/// </summary>
	/// <returns></returns>
	public unsafe ShotSpecification GetShot()
	{
		// A new wrapper is made on every call, each parented to this editor.
		return new ShotSpecification(this, Module1.ShotEditor_GetShot((AutoCam.ShotEditor*)this._pEditor));
	}

	public unsafe void SaveChanges()
	{
		Module1.ShotEditor_SaveChanges((AutoCam.ShotEditor*)this._pEditor);
	}



		/// <summary>
		/// Frees the handle to this editor and the native editor once.
		/// </summary>
		private unsafe void ReleaseNativeEditor()
		{
			ShotEditorNative* pEditor = this._pEditor;
			if (pEditor != null)
			{
				Module1.FreeShotEditorHandle((ShotEditorHandle*)((IntPtr)pEditor + 16));
				Module1.delete((void*)pEditor);
				this._pEditor = null;
			}
		}

		/// <summary>
		/// Disposes of the native ShotEditor class
		/// and its resources.
		/// </summary>
		/// <param name="b">true when called from Dispose, false when finalizing</param>
		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool b)
		{
			// Both paths release the native editor the same way.
			if (b)
			{
				this.ReleaseNativeEditor();
			}
			else
			{
				this.ReleaseNativeEditor();
			}
		}



		/// <summary>
		/// Disposes of the native ShotEditor class
		/// and its resources.
		/// </summary>
		public void Dispose()
		{
			// Suppresses finalization so the native editor is released only once.
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
} //class ShotEditor
}
