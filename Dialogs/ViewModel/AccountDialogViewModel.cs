/*
 * View model for a login dialog that checks credentials for a network device through the video
 * service. OnDialogOpened receives the device index and the prefilled account and password. Login
 * authenticates them; on success it closes with OK and returns the credentials, and on failure it
 * keeps the dialog open. Label texts are read from the language service in the constructor.
 */
using CommonLib.Languages;
using Prism.Commands;
using Prism.Ioc;
using Prism.Mvvm;
using Prism.Services.Dialogs;
using Services.Instances;
using System;
using System.Windows.Input;

namespace Dialogs.ViewModel
{
    public class AccountDialogViewModel : BindableBase, IDialogAware
    {
        /// <summary>
        /// Backs IsError, which only a failed Login sets; nothing in this class clears it
        /// afterwards.
        /// </summary>
        private bool isError = false;
        private LanguageInstance _languageInstance;
        private VideoInstance _videoInstance;

        /// <summary>
        /// Resolves both services and wires the commands, then loads the labels so they are filled
        /// before the view binds.
        /// </summary>
        public AccountDialogViewModel(IContainerProvider containerProvider)
        {
            _languageInstance = containerProvider.Resolve<LanguageInstance>();
            _videoInstance = containerProvider.Resolve<VideoInstance>();
            CancelCommand = new DelegateCommand(Cancel);
            LoginCommand = new DelegateCommand(Login);
            LoadLanguage();
        }

        public ICommand CancelCommand { get; set; }
        public ICommand LoginCommand { get; set; }

        public int DeviceIndex { get; set; }

        private string title;
        public string Title
        {
            get { return title; }
            set { SetProperty(ref title, value); }
        }
        private string errorContent;

        public string ErrorContent
        {
            get { return errorContent; }
            set { SetProperty(ref errorContent, value); }
        }
        private string userText;

        public string UserText
        {
            get { return userText; }
            set { SetProperty(ref userText, value); }
        }
        private string passwordText;

        public string PasswordText
        {
            get { return passwordText; }
            set { SetProperty(ref passwordText, value); }
        }
        private string cancelText;

        public string CancelText
        {
            get { return cancelText; }
            set { SetProperty(ref cancelText, value); }
        }
        private string loginText;

        public string LoginText
        {
            get { return loginText; }
            set { SetProperty(ref loginText, value); }
        }
        private string account;

        public string Account
        {
            get { return account; }
            set { SetProperty(ref account, value); }
        }
        private string password;

        public string Password
        {
            get { return password; }
            set { SetProperty(ref password, value); }
        }

        public bool IsError
        {
            get { return isError; }
            set { SetProperty(ref isError, value); }
        }

        public event Action<IDialogResult> RequestClose;

        /// <summary>
        /// Each label comes from one language key; calling this again refreshes them, and each
        /// setter notifies the view.
        /// </summary>
        public void LoadLanguage()
        {
            Title = _languageInstance.Read("NetworkDevice_Login_Title");
            ErrorContent = _languageInstance.Read("NetworkDevice_Login_Error");
            UserText = _languageInstance.Read("NetworkDevice_Login_User");
            PasswordText = _languageInstance.Read("NetworkDevice_Login_Pwd");
            CancelText = _languageInstance.Read("Common_Cancel");
            LoginText = _languageInstance.Read("NetworkDevice_Login_Login");
        }

        public bool CanCloseDialog()
        {
            return true;
        }

        public void OnDialogClosed()
        {

        }

        /// <summary>
        /// Keys read here are lowercase, while the keys Login returns on success are capitalized.
        /// </summary>
        public void OnDialogOpened(IDialogParameters parameters)
        {
            DeviceIndex = parameters.GetValue<int>("index");
            Account = parameters.GetValue<string>("account");
            Password = parameters.GetValue<string>("password");
        }

        /// <summary>
        /// Closes with Cancel and no parameters; if nothing has subscribed to RequestClose, the
        /// call does nothing.
        /// </summary>
        public void Cancel()
        {
            RequestClose?.Invoke(new DialogResult(ButtonResult.Cancel));
        }

        public void Login()
        {
            // The check returns a bool directly, so the command waits for the video service's
            // answer.
            if (_videoInstance.CheckNetDevAuthentication(DeviceIndex, Account, Password))
            {
                DialogParameters parameters = new DialogParameters();
                parameters.Add("Account", Account);
                parameters.Add("Password", Password);
                RequestClose?.Invoke(new DialogResult(ButtonResult.OK, parameters));
            }
            else
            {
                // The account is kept but the password is cleared, so the user must retype it
                // before trying again.
                IsError = true;
                Password = null;
            }
        }
    }
}
