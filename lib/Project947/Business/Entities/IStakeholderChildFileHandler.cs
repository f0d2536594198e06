using System;

namespace Project947.Business.Entities
{
    /// <summary>
    /// An owner of stakeholder files (maps) that knows where they are stored.
    /// </summary>
    public interface IStakeholderChildFileHandler
    {
        /// <summary>The folder all project files are under.</summary>
        string BaseFilePath { get; set; }

        /// <summary>Gives the folder of the owner's files.</summary>
        Func<IStakeholderChildFileHandler, string> ConstructParentBaseFolderPath { get; set; }

        /// <summary>Gives the full path of one of the owner's files.</summary>
        Func<IStakeholderChildFileHandler, CEStakeholderMap947, string> ConstructChildFilePath { get; set; }
    }
}
