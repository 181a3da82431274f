namespace Autodesk.AutoCAD.MacroRecorderUi {

    ///<summary>An enum that enumerates quesion results</summary>
    ///<remarks>Question results are used in methods that accept a result from
    ///a user, and return an enum value.</remarks>
	public enum YesNoCancelResult {
        /// <summary>
        /// Values start at zero in declaration order, so reordering members changes their numeric
        /// values.
        /// </summary>
        Yes,
        No,
        Cancel
	}
}
