namespace Evritra.Briratec.Entity.Enums
{
    /// <summary>
    /// The buttons and kind of a prompt message.
    /// </summary>
    public enum PromptMessageMode
    {
        Button_Prompt_Done_Cancel,
        Button_Prompt_OK_Cancel,
        Error,
        OK,
        OKCancel,
        OK_Cancel,
        OnlyCancel,
        Warning,
        Yes
    }
}
