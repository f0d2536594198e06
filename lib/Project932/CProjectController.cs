using Controller;

namespace Project932
{
    /// <summary>
    /// The "Project" controller route of project 932: the common controller web methods, with no project method of
    /// its own.
    /// </summary>
    public class CProjectController : CControllerBase
    {
    }
}
