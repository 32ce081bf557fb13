namespace LandetroAppFramework.Interfaces
{
    /// <summary>
    /// Information about the product hosted by the framework.
    /// </summary>
    public interface IProductInformation
    {
        /// <summary>
        /// Product autocheck id.
        /// </summary>
        string AutocheckId { get; }

        /// <summary>
        /// Product build number.
        /// </summary>
        int BuildNumber { get; }

        /// <summary>
        /// Folder of the data files.
        /// </summary>
        string DataPath { get; }

        /// <summary>
        /// Folder for downloaded builds and packages.
        /// </summary>
        string DownloadLocation { get; }

        /// <summary>
        /// Product home path.
        /// </summary>
        string HomePath { get; }

        /// <summary>
        /// Product is in evaluation period.
        /// </summary>
        bool IsEvaluation { get; }

        /// <summary>
        /// Language id.
        /// </summary>
        string LanguageId { get; }

        /// <summary>
        /// Short product name, the title of the main window.
        /// </summary>
        string ShortName { get; }
    }
}
