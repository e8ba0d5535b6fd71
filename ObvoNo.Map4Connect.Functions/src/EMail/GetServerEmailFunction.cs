/*
 * Packs SMTP connection settings into an EmailCredentialVO that SendEmailFunction later takes as
 * its first argument. Execute reads up to seven positional arguments, the last two optional,
 * converts them and returns the object. A conversion failure or a missing required argument
 * results in null instead of an exception. Nothing is connected or sent here.
 */
using System;
using ObvoNo.Map4Connect.Interface.ValueObject.Email;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;
using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent;

namespace ObvoNo.Map4Connect.Functions.Manipulations.EMail
{
    public class GetServerEmailFunction : FunctionMember
    {
        public override string Name
        {
            get { return "GetServerEmail"; }
        }

        public override string Category
        {
            get { return "E-Mail Manipulations"; }
        }

        public override string OwnerName
        {
            get { return "ObvoNo - Map4Connect"; }
        }

        public override void MakeSignature()
        {
            // Parameter order here is the order Execute reads pars: server, account, password,
            // display name, SSL flag, then the optional port and timeout.
            SignatureFunction sigEnviarEMail
                = new SignatureFunction
                      {
                          Description = "Sends the email to specific destinations",
                          ReturnDescription = "Returns the object with the email server configurations",
                          ReturnType = TypeEnum.Object
                      };
            sigEnviarEMail.AddParameter(new RuleParameterFunctionVO
                                            {
                                                Name = "SMTPAddress",
                                                Description = "SMTP Address of email account",
                                                Type = TypeEnum.String
                                            });
            sigEnviarEMail.AddParameter(new RuleParameterFunctionVO
                                            {
                                                Name = "Account",
                                                Description = "Email account/user",
                                                Type = TypeEnum.String
                                            });
            sigEnviarEMail.AddParameter(new RuleParameterFunctionVO
                                            {
                                                Name = "Password",
                                                Description = "Password of email account",
                                                Type = TypeEnum.String
                                            });
            sigEnviarEMail.AddParameter(new RuleParameterFunctionVO
                                            {
                                                Name = "DisplayName",
                                                Description = "Name to display in sended email.",
                                                Type = TypeEnum.String
                                            });
            sigEnviarEMail.AddParameter(new RuleParameterFunctionVO
                                            {
                                                Name = "IsUseSSLConnection",
                                                Description = "Indicates if to use SSL connection to connect in email account (TRUE or FALSE)",
                                                Type = TypeEnum.Boolean
                                            });
            sigEnviarEMail.AddParameter(new RuleParameterFunctionVO
                                            {
                                                Name = "Port",
                                                Description = "OPTIONAL - Port number to connect in email account",
                                                Type = TypeEnum.Int
                                            });
            sigEnviarEMail.AddParameter(new RuleParameterFunctionVO
                                            {
                                                Name = "Timeout",
                                                Description = "OPTIONAL - Timeout to try connect in email account",
                                                Type = TypeEnum.Int
                                            });
            AddNewSignature(sigEnviarEMail);
        }

        public override object Execute(object[] pars)
        {
            try
            {
                // Each argument is read with ToString, so a null in any of the first five
                // positions, or fewer than five arguments, throws and the method returns null.
                string smtpAddress = pars[0].ToString();
                string account = pars[1].ToString();
                string password = pars[2].ToString();
                string displayName = pars[3].ToString();
                // Convert.ToBoolean on the text accepts "True" or "False" in any letter case,
                // which is also what a boxed bool prints; "1" or "yes" throws and gives null.
                bool isUseSsl = Convert.ToBoolean(pars[4].ToString());
                // A missing port is stored as 0, which PopulateSmtpClient in SendEmailFunction
                // treats as keeping the SmtpClient default. Text such as "587" parses to 587,
                // while non-numeric text throws and yields null.
                var port = pars.Length >= 6 ? Convert.ToInt32(pars[5].ToString()) : 0;
                // Timeout follows the same rule; when set, SmtpClient reads it as milliseconds, so
                // 30000 means thirty seconds.
                var timeout = pars.Length >= 7 ? Convert.ToInt32(pars[6].ToString()) : 0;

                // Only connection fields are set here; SendEmailFunction writes subject, body and
                // recipients onto this same object before sending.
                return new EmailCredentialVO
                           {
                               SmtpServer = smtpAddress,
                               Account = account,
                               Password = password,
                               DisplayName = displayName,
                               IsUseSsl = isUseSsl,
                               Port = port,
                               Timeout = timeout
                           };
            }
            catch (Exception)
            {
                // ignored
            }

            return null;
        }

        public override void Dispose()
        {
        }
    }
}
