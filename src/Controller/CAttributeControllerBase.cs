/*
 * Restricts a controller to listed project modes. Authenticate compares the running project number
 * with Modes and throws UnauthorizedAccessException when it is not listed.
 */
using Welravia.Library;
using System;
using System.Linq;

namespace Controller
{
    public class CAttributeControllerBase : Attribute
    {
        public enCInternalProject[] Modes { get; set; }
        public CAttributeControllerBase()
        {
            Init();
        }
        /// <summary>
        /// Init runs first so any subclass defaults are set, and then the given modes replace its
        /// null.
        /// </summary>
        public CAttributeControllerBase(params enCInternalProject[] arrModes)
        {
            Init();
            Modes = arrModes;
        }
        public virtual void Init()
        {
            Modes = null;
        }
        public virtual void Authenticate(CControllerAttributeParam param)
        {
            // A null Modes, the parameterless default, lets every project through, while an empty
            // array lets none through.
            if (Modes != null)
            {
                int _projectMode = (int)CAppManager.ProjectNo;
                if (!Modes.Any(o => (int)o == _projectMode))
                {
                    throw new UnauthorizedAccessException();
                }
            }
        }
    }
}
