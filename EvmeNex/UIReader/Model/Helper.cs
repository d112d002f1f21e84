/*
 * Shows an exception in ErrorForm titled "Error", with optional extra text.
 */
using System;

namespace EvmeNex.UIReader.Model
{
	public static class Helper
	{
		public static void HandleError(Exception exception, string Extras="")
		{
			ErrorForm.ShowException(exception, "Error",Extras);
		}
	}
}
