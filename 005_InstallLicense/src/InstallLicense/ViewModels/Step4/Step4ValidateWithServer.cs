/*
 * Posts the registration data to Data.ValidationUrl asynchronously when the page is shown, then
 * turns the reply into the next page. Replies are JSON in the shape of ValidationResponse. An
 * error object yields an ErrorStep with the server's code and contact. A success object supplies
 * the validation code that SaveValidationCode installs. Anything else counts as an unreadable
 * reply. Transport failures also become ErrorSteps, with a separate message when the error text
 * contains 500.
 */
using System;
using System.Linq;
using Newtonsoft.Json;
using System.Text.RegularExpressions;
using System.Net;

using Eto;
using Eto.Drawing;
using Eto.Forms;
using Rhino.UI;

using TelteRa.License;

namespace InstallLicense.ViewModels.Step4
{
    /// <summary>
    /// Field names match the JSON keys, and Json.NET maps them onto these public fields.
    /// </summary>
    public class ValidationSuccessResponse
    {
        public int code;
        public string description;
        public string version;
        public string key;
        public string validation_code;
        public string expiration_date;
    }

    public class ValidationErrorResponse
    {
        public int code;
        public string description;
        public string contact;
    }

    /// <summary>
    /// The handler checks error first, so error wins if both are present; when both are null the
    /// reply is treated as unreadable.
    /// </summary>
    public class ValidationResponse
    {
        public ValidationSuccessResponse success;
        public ValidationErrorResponse error;
    }

    public class ValidateWithServer : BaseValidationStep
    {
        /// <summary>
        /// One client per step. Its completion handler is wired in the constructor, and it uses the
        /// proxy from Data.
        /// </summary>
        readonly WebClient webClient;

        public ValidateWithServer(ValidateData data)
            : base(data)
        {
            Title = Localization.LocalizeString("Retrieving Validation Code", 49);
            Text = Localization.LocalizeString("Retrieving your validation code... Please wait.", 50);
            webClient = new WebClient { Proxy = data.Proxy };
            webClient.UploadStringCompleted += WebclientUploadStringCompleted;
        }

        public override void OnShown()
        {
            base.OnShown();
            var url = Data.ValidationUrl;
            var post_data = Registration.GetPostData(Data);
            Util.Log("Posting to {0}", url);
            // The custom header names JSON as the response format, and the handler below parses
            // the body as JSON.
            webClient.Headers.Add("x-response-format", "application/json");
            webClient.Headers.Add("Content-Type", "application/x-www-form-urlencoded");
            // The URL is passed again as user state so the completion handler can confirm which
            // request finished. A null method means WebClient's default, POST.
            webClient.UploadStringAsync(new Uri(url), null, post_data, Data.ValidationUrl);
        }

        /// <summary>
        /// Raised when the upload finishes, and every outcome pushes a new step. The exception is
        /// an empty body: it pushes nothing and leaves this progress page showing.
        /// </summary>
        void WebclientUploadStringCompleted(object sender, UploadStringCompletedEventArgs e)
        {
            var result = string.Empty;
            try
            {
                if (null != e.Error)
                {
                    // Main validation error
                    var msg = e.Error.Message;
                    // Any transport error whose message contains the text 500 gets the server-down
                    // message with code 500 and no support contact.
                    if (msg.Contains("500"))
                    {
                        Controller.Push
                            (
                                new ErrorStep(Data,
                                              Localization.LocalizeString("We're sorry, our validation server isn't working properly right now.\r\n\r\nPlease try again tomorrow.\r\n\r\nIf you continue to experience errors validating, please contact Rhino Support at http://www.vendor.example/support", 47),
                                              msg, 500)
                            );
                    }
                    else
                    {
                        // Takes the first parenthesized text in the message as the error number.
                        // For example, a message containing "(404) Not Found." gives 404. When
                        // there are no parentheses or the text is not numeric, TryParse fails and
                        // the code stays 0.
                        var regex = new Regex(@"\(([^)]+)\)");
                        var regex_result = regex.Match(msg);
                        var resultErrorNumber = string.Empty;
                        // The URL is appended only after the match has run, so parentheses in it
                        // cannot affect the code.
                        msg += " " + Data.ValidationUrl;
                        if (regex_result.Success)
                            resultErrorNumber = regex_result.Groups[1].Value;
                        int code = 0;
                        int.TryParse(resultErrorNumber, out code);
                        Controller.Push
                            (
                                new ErrorStep(Data,
                                              Localization.LocalizeString("The validation server encountered an error while generating your validation code.", 55),
                                              msg, code, ErrorStep.DefaultSupportContact)
                            );
                    }
                    return;
                }
                result = e.Result;
                var stateString = e.UserState as string;
                // Any other user state throws; the general catch below turns that into an
                // ErrorStep with UnknownFailure.
                if (stateString == Data.ValidationUrl)
                {
                    if (string.IsNullOrEmpty(result))
                    {
                        return;
                    }

                    // Malformed JSON throws here and also ends in the general catch, which shows
                    // the raw body as detail.
                    ValidationResponse response = JsonConvert.DeserializeObject<ValidationResponse>(result);
                    if (null != response.error)
                    {
                        // Error response
                        var code = response.error.code;
                        // ExitCode is updated only when the server's number is a defined
                        // ValidationStatus. The raw number is shown on the error page either way.
                        if( Enum.IsDefined(typeof(ValidationStatus), code) )
                        {
                            Data.ExitCode = (ValidationStatus)code;
                        }

                        var msg = string.Empty;
                        // Server text is preferred. Otherwise a description is built from
                        // ExitCode, falling back to UnknownFailure while ExitCode is still null.
                        if( null != response.error.description )
                        {
                            msg = response.error.description;
                        }
                        else
                        {
                            var extendedMessage = response.error.description;
                            msg = LicenseUtil.ValidationReturnCodeDescription(Data.ExitCode ?? ValidationStatus.UnknownFailure, extendedMessage);
                        }

                        string contact = null;
                        if (null != response.error.contact)
                            contact = response.error.contact;

                        // License validation failed
                        Controller.Push(new ErrorStep(Data, msg, null, code, contact));
                    }
                    else if (null != response.success)
                    {
                        // Valid response
                        Data.ValidationCode = response.success.validation_code;

                        // Installs the code locally. The returned status, not the server's
                        // success, decides between CompleteStep and ErrorStep.
                        var v = SaveValidationCode(Data);

                        Data.ExitCode = v;

                        if (v == ValidationStatus.Success)
                        {
                            // Validation passed
                            Controller.Push(new CompleteStep(Data));
                        }
                        else
                        {
                            // Validation didn't pass
                            var desc = LicenseUtil.ValidationReturnCodeDescription(v, string.Empty);
                            var msg = LicenseUtil.ValidationReturnCodeDescription(v, desc);
                            Controller.Push(new ErrorStep(Data, msg, v.ToString(), (int)v, ErrorStep.DefaultSupportContact));
                        }
                    }
                    else
                    {
                        // Neither object is present, so the reply is recorded as unreadable and
                        // the raw body is shown as detail.
                        Data.ExitCode = ValidationStatus.ErrorReadingServerResponse;
                        Controller.Push(new ErrorStep(Data, Localization.LocalizeString("An error occurred while retrieving your validation code.", 58), result, (int)ValidationStatus.ErrorReadingServerResponse, ErrorStep.DefaultSupportContact));
                    }
                }
                else
                {
                    throw new Exception("Unknown string passed as UserState to UploadStringAsync");
                }
            }
            catch (WebException ex)
            {
                Controller.Push(new ErrorStep(Data, Localization.LocalizeString("The validation server encountered an error while generating your validation code.", 420), ex.Message, (int)ValidationStatus.UnknownFailure, ErrorStep.DefaultSupportContact));
            }
            catch (Exception)
            {
                // Any other failure shows the reply text as detail. That text is still empty if
                // the failure happened before e.Result was read.
                Controller.Push(new ErrorStep(Data, Localization.LocalizeString("An error occurred while retrieving your validation code.", 61), result, (int)ValidationStatus.UnknownFailure, ErrorStep.DefaultSupportContact));
            }
        }

        /// <summary>
        /// Performs any additional processing afterwards necessary to complete the
        /// installation, such as writing out the ZooLicense installation for a product
        /// </summary>
        public static ValidationStatus SaveValidationCode(ValidateData data)
        {
            // Starts from the current ValidatedTransportFormat, lets InstallValidationCode replace
            // it through the ref argument, then stores it back on data.
            var validated = data.ValidatedTransportFormat;
            var status = LicenseUtil.InstallValidationCode(data.TransportFormat, data.ValidationCode, ref validated);
            data.ValidatedTransportFormat = validated;

            // At this point, try to write out the license file if required to do so
            if (!data.SaveLicenseToFile)
                return status;

            // Without file saving, the install status is returned unchanged. Otherwise the
            // product's license file is read first, and a failed read returns FileReadError even
            // when the install succeeded.
            var license = new ZooCommon.ZooLicense();
            license.Header.ProductId = data.Product.Id;
            if (!license.Read())
                return ValidationStatus.FileReadError;

            // Only a successful install is written to the file. A failed install returns its own
            // status without touching the file, and a failed write turns success into
            // FileWriteError.
            if (status == ValidationStatus.Success)
            {
                license.Data.ProductLicense = data.ValidatedTransportFormat;
                if (!license.Write())
                    return ValidationStatus.FileWriteError;
            }

            return status;
        }

        public override Control GetMainContent()
        {
            // Shows a label, then a null row that absorbs spare height, then an indeterminate
            // progress bar.
            return new TableLayout
            {
                Rows =
                {
                    new Label { Text = Text } ,
                    null,
                    new ProgressBar { Indeterminate=true }
                }
            };
        }
    }
}
