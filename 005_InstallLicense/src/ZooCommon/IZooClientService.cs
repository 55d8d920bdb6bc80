/*
 * Declares a WCF service contract through which a client can echo a message and loan out, loan in,
 * check out, check in or update a license on behalf of a user.
 */
using System;
using System.ServiceModel;

namespace ZooCommon
{
    [ServiceContract]
    public interface IZooClientService
    {
        [OperationContract]
        string Echo(string message);

        /// <summary>
        /// Only this call takes the product id, build type and title, and its build type is a plain
        /// int rather than an enum. The other calls name the license through its header.
        /// </summary>
        [OperationContract]
        ZooLicense LoanOutLicense(ZooLicenseUser user, Guid productId, int productBuildType, string productTitle);

        [OperationContract]
        bool LoanInLicense(ZooLicenseUser user, ZooLicenseHeader header);

        [OperationContract]
        ZooLicenseStatus CheckOutLicense(ZooLicenseUser user, ZooLicenseHeader header);

        [OperationContract]
        ZooLicenseStatus CheckInLicense(ZooLicenseUser user, ZooLicenseHeader header);

        [OperationContract]
        bool UpdateLicense(ZooLicenseUser user, ZooLicenseHeader header);

        [OperationContract]
        bool IsCheckOutEnabled(ZooLicenseUser user);
    }
}
