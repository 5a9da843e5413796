using Prism.Mvvm;

namespace VideoModel.ViewModels
{
    /// <summary>
    /// The text typed into a TextInput; DrawControl draws it when the box loses the focus.
    /// </summary>
    public class TextInputViewModel : BindableBase
    {
        private string textValue;

        public string TextValue
        {
            get { return textValue; }
            set { SetProperty(ref textValue, value); }
        }
    }
}
