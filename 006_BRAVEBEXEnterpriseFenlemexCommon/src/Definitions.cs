namespace Fenlemex.Common.Definitions
{
    /// <summary>
    /// Button state of a Fenlemex device or tag. The server writes ButtonOne, ButtonTwo and None;
    /// the other names are the same states as the objects and clients read them. The order of the
    /// names makes ToString() (the journal text) give Button1 and Button2 under Mono.
    /// </summary>
    public enum FenlemexButtonState
    {
        Unknown = 0,
        None = Unknown,
        ButtonOne = 1,
        Pressed = ButtonOne,
        Button1Pressed = ButtonOne,
        Button1 = ButtonOne,
        ButtonOn = ButtonOne,
        ButtonTwo = 2,
        Button2 = ButtonTwo,
        Released = ButtonTwo,
        Button2Pressed = ButtonTwo,
        ButtonOff = ButtonTwo,
    }

    /// <summary>Monitor state of a Fenlemex ELC.</summary>
    public enum FenlemexELCMonitorState
    {
        Unknown = 0,
        NormalFenlemexELC = Unknown,
        None = Unknown,
        NotAvailable = Unknown,
        FenlemexButtonPressed = 1,
        Alert = FenlemexButtonPressed,
        Button1 = FenlemexButtonPressed,
        ButtonOne = FenlemexButtonPressed,
        ButtonOn = FenlemexButtonPressed,
        FenlemexButtonReleased = 2,
        Locked = FenlemexButtonReleased,
        Button2 = FenlemexButtonReleased,
        ButtonTwo = FenlemexButtonReleased,
        ButtonOff = FenlemexButtonReleased,
    }

    /// <summary>Monitor state of a Fenlemex IR receiver.</summary>
    public enum FenlemexIRMonitorState
    {
        Unknown = 0,
        NormalFenlemexIRReceiver = Unknown,
        None = Unknown,
        NotAvailable = Unknown,
        FenlemexButtonPressed = 1,
        Alert = FenlemexButtonPressed,
        Button1 = FenlemexButtonPressed,
        ButtonOne = FenlemexButtonPressed,
        ButtonOn = FenlemexButtonPressed,
        FenlemexButtonReleased = 2,
        Locked = FenlemexButtonReleased,
        Button2 = FenlemexButtonReleased,
        ButtonTwo = FenlemexButtonReleased,
        ButtonOff = FenlemexButtonReleased,
    }

    /// <summary>Monitor state of a Fenlemex LF exciter.</summary>
    public enum FenlemexLFMonitorState
    {
        Unknown = 0,
        NormalFenlemexLFExciter = Unknown,
        None = Unknown,
        NotAvailable = Unknown,
        FenlemexButtonPressed = 1,
        Alert = FenlemexButtonPressed,
        Button1 = FenlemexButtonPressed,
        ButtonOne = FenlemexButtonPressed,
        ButtonOn = FenlemexButtonPressed,
        FenlemexButtonReleased = 2,
        Locked = FenlemexButtonReleased,
        Button2 = FenlemexButtonReleased,
        ButtonTwo = FenlemexButtonReleased,
        ButtonOff = FenlemexButtonReleased,
        OemLFTagDetected = 3,
        TagDetected = OemLFTagDetected,
        LocationIn = OemLFTagDetected,
    }

    /// <summary>Monitor state of a Fenlemex tag.</summary>
    public enum FenlemexTagMonitorState
    {
        Unknown = 0,
        None = Unknown,
        NotAvailable = Unknown,
        FenlemexButtonPressed = 1,
        Alert = FenlemexButtonPressed,
        Button1 = FenlemexButtonPressed,
        ButtonOne = FenlemexButtonPressed,
        ButtonOn = FenlemexButtonPressed,
        Button1Pressed = FenlemexButtonPressed,
        ButtonHolder1 = FenlemexButtonPressed,
        FenlemexButtonReleased = 2,
        Locked = FenlemexButtonReleased,
        Button2 = FenlemexButtonReleased,
        ButtonTwo = FenlemexButtonReleased,
        ButtonOff = FenlemexButtonReleased,
        Button2Pressed = FenlemexButtonReleased,
        ButtonHolder2 = FenlemexButtonReleased,
    }

    /// <summary>Whether an LF exciter has detected a tag.</summary>
    public enum FenlemexTagDetectedState
    {
        False = 0,
        True = 1,
        detected = True,
    }
}
