using Galsanor.Meters;

namespace Configurator
{
	/// <summary>
	/// Galsanor4 tables have operation columns at 2 and 8. For other meters, the columns after
	/// Parameter shift down to fill them.
	/// </summary>
	public static class TableColumnsNumbers
	{
		public static int Channel(Meter m) => 0;
		public static int Parameter(Meter m) => 1;
		public static int Oper() => 2;
		public static int Value(Meter m) => (m is Galsanor4) ? 3 : 2;
		public static int EU(Meter m) => (m is Galsanor4) ? 4 : 3;
		public static int Description(Meter m) => (m is Galsanor4) ? 5 : 4;
		public static int Number(Meter m) => (m is Galsanor4) ? 6 : 5;
		public static int OriginalValue(Meter m) => (m is Galsanor4) ? 7 : 6;
		public static int OriginalOper() => 8;
		public static int Error(Meter m) => (m is Galsanor4) ? 9 : 7;
	}
}
