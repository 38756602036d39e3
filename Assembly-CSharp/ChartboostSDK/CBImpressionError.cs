namespace ChartboostSDK {
	
	/// <summary>
	/// Cache error, the callback object passed back on a cacheInterstitial will be set to this enum if there was a failure
	/// </summary>
	public enum CBImpressionError {

	    Internal,
	    InternetUnavailable,
	    TooManyConnections,
	    WrongOrientation,
	    FirstSessionInterstitialsDisabled,
	    NetworkFailure,
		NoAdFound,
	    /// <summary>
	    /// The explicit value skips 7, and the members after it continue from 8, 9 and 10.
	    /// </summary>
	    ImpressionAlreadyVisible = 8,
	    NoHostActivity,
	    UserCancellation,
	}
}
