/// <summary>
/// Enumerates network states and purchase currencies.
/// </summary>
public enum NetworkState
{
	NormalState,
	SendState,
	SendDataFail,
	ReceiveDataFail,
	ReceivedState,
	/// <summary>
	/// Numbering jumps here, so the next five members run from 10102 to 10106.
	/// </summary>
	DisConnectState = 10101,
	ConnectionRefusedState,
	ConnectingState,
	NetworkDataError,
	ReconnectState,
	ReconnectSuccess,
	ReconnectFail,
	CommunicateTimeOut = 10060
}
public enum PURCHASETYPE
{
	Gold,
	Diamond,
	Stamina
}
