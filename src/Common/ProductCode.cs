namespace Torrimex.Navsuite.Common.ServerModels
{
    /// <summary>The product the program runs as</summary>
    public enum ProductCode
    {
        /// <summary>
        /// The appSetting "Product" must spell one of these names, case included.
        /// </summary>
        NS,
        Sim
    }
}
