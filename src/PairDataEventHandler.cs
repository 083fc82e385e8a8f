/// <summary>
/// Answer to PairData.Load: the data set, and the user data given to Load.
/// </summary>
public delegate void PairDataEventHandler(PairData pData, object inUserData);
