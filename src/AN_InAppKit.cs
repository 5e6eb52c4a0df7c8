/// <summary>
/// Integer-backed enums for a yes/no flag (Yes is 0, No is 1), camera capture size and in-app item
/// kind.
/// </summary>
public enum AN_Bool : int {
	Yes = 0,
	No  = 1
}

public enum AN_CameraCaptureType : int {
	Thumbnail   		= 0,
	FullSizePhoto 		= 1
}


public enum AN_InAppType : int {
	Consumable    = 0,
	NonConsumable = 1,
	Subscription 	= 2
}
