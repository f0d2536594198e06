/*
 * Carries a new-user registration: the user record with its detail and countries, the chosen
 * platforms and the validation settings. The constructor fills each member with an empty object,
 * so none starts null. Validate checks them in a fixed order and throws on the first failure. It
 * throws InvalidOperationException for a missing user or one with an existing ID, and
 * CRequestValidationEx for missing or invalid input.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Web;

using Base.Business.Entities;
using Welravia.Library.Utils;
using Project947.Business.Entities;

namespace Project947
{
    /// <summary>
    /// The core payload for user registration web service.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CRegistrationRequest947
    {
        [DataMember]
        public CEUserBase947 User { get; set; }

        [DataMember]
        public CEPlatform[] Platforms { get; set; }

        [DataMember]
        public CUserValidationSetting ValidationSetting { get; set; }

        public CRegistrationRequest947()
        {
            User = new CEUserBase947();
            User.UserDetail = new CEUserDetail947();
            User.UserCountries = new CEUserCountry947[]{};

            Platforms = new CEPlatform[]{};

            ValidationSetting = new CUserValidationSetting();
        }

        public void Validate()
        {
            // The cast requires the project handler to be CProjectHandler947; demo mode changes
            // only the wording of the platform message.
            bool IsDemoMode = ((CProjectHandler947)CAppManager.ProjectHandler).IsDemoMode;

            if (User == null)
                throw new System.InvalidOperationException("User is not specified.");

            if ((User.UserDetail == null) 
                || (CLibraryUtils.ForceInt(((Project947.Business.Entities.Generated.CEUserDetail947Base)User.UserDetail).CountryID, 0) == 0))
            {
                throw new CRequestValidationEx("Primary Country is required.");
            }

            // Validate whether any platforms are available.
            if ((Platforms == null) || (!Platforms.Any()))
                throw new CRequestValidationEx((IsDemoMode ? "Product is required." : "Platform is required."));

            // Validate the user first data (using the first failure).
            IEnumerable<string> errorMessages = CAppManager.ProjectHandler.UserManager.Validate(User, ValidationSetting);
            // Only the first message returned by UserManager.Validate is reported.
            if ((errorMessages != null) && (errorMessages.Any()))
                throw new CRequestValidationEx(errorMessages.First());

            // This check runs after field validation, so an existing user with invalid fields gets
            // the validation message instead.
            if ((User != null) && (User.UserID != 0))
                throw new System.InvalidOperationException("Existing user not allowed for registration.");
        }
    }
}
