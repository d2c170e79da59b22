/*
 * Maps the negative status codes returned by the balloon readers and writers to fixed messages and
 * appends the text of the last caught exception. That text is held in one static field shared by
 * every caller. Readers and writers store err.ToString() through LastError in their catch blocks
 * and return a code, and GetErrorMessage later turns that code into the full message, so it
 * reports whichever text was stored last.
 */
namespace ALSAZO.Acoustic.LoudspeakerBalloon
{
	class Errors
	{
		/// <summary>
		/// Shared by all callers; each LastError assignment replaces the previous text.
		/// </summary>
		private static string sErr;

		//*******************************************************************************************
		public static string GetErrorMessage(int lErr)
		{
			string sName = "";

			// Codes not listed below, including 0, fall through to the default message.
			switch (lErr)
			{
				case -101:
					sName = "Loudspeaker Balloon error";
					break;
				case -11:
					sName = "Error reading CLF Loudspeaker Balloon file";
					break;
				case -12:
					sName = "Error writing CLF Loudspeaker Balloon file";
					break;
				case -13:
					sName = "Error reading GDF Loudspeaker Balloon file";
					break;
				case -14:
					sName = "Error reading UNF Loudspeaker Balloon file";
					break;
				case -21:
					sName = "Error creating Phase Parameters";
					break;
				case -22:
					sName = "Error finding Unwrapping area";
					break;
				case -23:
					sName = "Error determining unwrapped phase Balloon";
					break;
				case -24:
					sName = "Error determining Minimum phase synthesis";
					break;
				case -25:
					sName = "Error determining far field phase";
					break;
				case -31:
					sName = "Error resizing immediate data";
					break;
				case -32:
					sName = "Error transforming immediate balloon data";
					break;
				case -33:
					sName = "Error computing morphing ready data";
					break;
				case -34:
					sName = "Error computing morphing";
					break;
				case -35:
					sName = "Error computing balloon";
					break;
				case -36:
					sName = "Error creating CLF Loudspeaker Balloon file";
					break;
				case -41:
					sName = "Error creating Impulse Parameters";
					break;
				case -42:
					sName = "Error creating Impulse set";
					break;
				case -43:
					sName = "Error inverse transforming Impulse set";
					break;
				case -44:
					sName = "Error writing Pulse Information file";
					break;
				default:
					sName = "Unknown error encountered";
					break;
			}
			// Example: after LastError is set to "x", code -13 yields "Error reading GDF
			// Loudspeaker Balloon file - x"; if nothing was ever stored, the null field
			// concatenates as empty, leaving a trailing " - ".
			return (sName + " - ") + sErr;
		}

		//*******************************************************************************************
		public static string LastError
		{
			get
			{
				return sErr;
			}
			set
			{
				sErr = value;
			}
		}

	}
}
