/*
 * Exercises the account dialog and the licence activation view model on a fresh program container
 * switched to English. Dialog tests open the dialog through a helper that records what it passes
 * to RequestClose. Activation is driven through its offline command, then checked for the error
 * shown and for an empty stored licence.
 */
using CommonLib.Languages;
using Dialogs.ViewModel;
using Prism.Ioc;
using Prism.Services.Dialogs;
using Services.Instances;
using Shell.ViewModels;
using Xunit;

namespace Booth.Tests
{
    /// <summary>
    /// xUnit does not run tests in the Camera collection in parallel with one another.
    /// </summary>
    [Collection("Camera")]
    public class ShellTests
    {
        /// <summary>
        /// Returns the opened dialog and a reader for the captured close result; the reader yields
        /// null until RequestClose fires, then the latest result.
        /// </summary>
        private static (AccountDialogViewModel dialog, System.Func<IDialogResult> result) OpenAccountDialog(string password)
        {
            var container = TestProgram.Container();
            container.Resolve<LanguageInstance>().ChangeCurrentLanguage("en-us");
            var dialog = container.Resolve<AccountDialogViewModel>();
            IDialogResult closed = null;
            dialog.RequestClose += r => closed = r;
            var parameters = new DialogParameters();
            parameters.Add("index", 0);
            parameters.Add("account", "admin");
            parameters.Add("password", password);
            dialog.OnDialogOpened(parameters);
            return (dialog, () => closed);
        }

        [Fact]
        public void AccountDialogReturnsTheAccountThatLoggedInWithOk()
        {
            var (dialog, result) = OpenAccountDialog("9999");
            dialog.LoginCommand.Execute(null);

            Assert.Equal(ButtonResult.OK, result().Result);
            Assert.Equal("admin", result().Parameters.GetValue<string>("Account"));
            Assert.Equal("9999", result().Parameters.GetValue<string>("Password"));
        }

        [Fact]
        public void AccountDialogKeepsOpenOnAWrongPasswordAndCancelReturnsNothing()
        {
            var (dialog, result) = OpenAccountDialog("wrong");
            dialog.LoginCommand.Execute(null);
            // A refused login keeps the dialog open, sets the error flag and clears the entered
            // password.
            Assert.Null(result());
            Assert.True(dialog.IsError);
            Assert.Null(dialog.Password);

            // Cancel then closes the dialog, but passes no Account parameter back.
            dialog.CancelCommand.Execute(null);
            Assert.Equal(ButtonResult.Cancel, result().Result);
            Assert.Null(result().Parameters.GetValue<string>("Account"));
        }

        [Fact]
        public void ActivationReportsTheRefusalAndStoresNoLicence()
        {
            var container = TestProgram.Container();
            container.Resolve<LanguageInstance>().ChangeCurrentLanguage("en-us");
            var activation = new LicenseActiveViewModel(container, container.Resolve<Prism.Events.IEventAggregator>());

            // Online activation also draws a QR code with WPF, which does not run here; the
            // offline activation is the same check.
            activation.Code = "abcd-1234";
            activation.OffLineActiveCommand.Execute(null);
            Assert.True(activation.IsShowUseError);
            // The expected text only matches because English was chosen above.
            Assert.Equal("Activation failed, error 2", activation.ErrorCodeTip);

            // A refused activation must leave no licence code in the settings.
            Assert.True(string.IsNullOrEmpty(container.Resolve<SettingInstance>().GetLicencesCode()));
        }
    }
}
