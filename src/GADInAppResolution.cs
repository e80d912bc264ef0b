/// <summary>
/// Four in-app purchase outcomes: success, failure, invalid product and cancelled, from 0.
/// </summary>
public enum GADInAppResolution
{
	RESOLUTION_SUCCESS,
	RESOLUTION_FAILURE,
	RESOLUTION_INVALID_PRODUCT,
	RESOLUTION_CANCELLED
}
