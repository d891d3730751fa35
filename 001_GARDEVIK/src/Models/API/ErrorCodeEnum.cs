namespace GARDEVIK.Models.API
{
	/// <summary>
	/// What can wrong happens with data downloading?
	/// </summary>
	public enum ErrorCodeEnum
	{
		/// <summary>
		/// Members carry no explicit values, so reordering them changes their numbers.
		/// </summary>
		UNKNOWN_ERROR,
		INCORRECT_CODE,
		DEVICES_LIMIT_REACHED,
		TOUR_INACTIVE,
		TOUR_OPERATOR_INACTIVE
	}
}
