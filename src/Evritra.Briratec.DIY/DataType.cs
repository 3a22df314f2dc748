namespace Evritra.Briratec.DIY
{
    /// <summary>
    /// The data type of a component extention.
    /// </summary>
    public enum DataType
    {
        Undefined,
        Expression
    }
}
