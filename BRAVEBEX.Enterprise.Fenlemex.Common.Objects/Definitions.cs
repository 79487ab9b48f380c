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
        FenlemexButtonPressed = 1,
        Button1 = FenlemexButtonPressed,
        ButtonOne = FenlemexButtonPressed,
        ButtonOn = FenlemexButtonPressed,
        FenlemexButtonReleased = 2,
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
        Button1 = 1,
        ButtonOn = Button1,
        Button1Pressed = Button1,
        ButtonHolder1 = Button1,
        Button2 = 2,
        ButtonOff = Button2,
        Button2Pressed = Button2,
        ButtonHolder2 = Button2,
    }

    /// <summary>Whether an LF exciter has detected a tag.</summary>
    public enum FenlemexTagDetectedState
    {
        True = 1,
        detected = True,
    }
}
