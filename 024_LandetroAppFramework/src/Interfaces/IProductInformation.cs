namespace LandetroAppFramework.Interfaces
{
    /// <summary>
    /// information about the product hosted by the framework
    /// </summary>
    public interface IProductInformation
    {
        /// <summary>
        /// product autocheck id
        /// </summary>
        string AutocheckId { get; }

        /// <summary>
        /// product build number
        /// </summary>
        int BuildNumber { get; }

        /// <summary>
        /// folder of the data files
        /// </summary>
        string DataPath { get; }

        /// <summary>
        /// folder for downloaded builds and packages
        /// </summary>
        string DownloadLocation { get; }

        /// <summary>
        /// product home path
        /// </summary>
        string HomePath { get; }

        /// <summary>
        /// product is in evaluation period
        /// </summary>
        bool IsEvaluation { get; }

        /// <summary>
        /// language id
        /// </summary>
        string LanguageId { get; }

        /// <summary>
        /// short product name, the title of the main window
        /// </summary>
        string ShortName { get; }
    }
}
