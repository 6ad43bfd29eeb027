/*
 * Bindable carousel help page. It adds a page number, title, five instruction lines, three
 * instruction images, username and code, three button captions with their commands, and two labels
 * to CarouselItem's position and scale. Every setter follows one pattern: ignore a value equal to
 * the current one, otherwise store it and raise PropertyChanged with the property's name through
 * the base OnPropertyChanged. Strings compare ordinally and commands compare by Equals.
 */
using System;
using System.Windows.Input;

namespace Evritro.Mobile.SppMobile.Models
{
    public class iOSHelpItem : CarouselItem
    {
        /// <summary>
        /// The page number is stored as given; nothing checks it against Position or against how
        /// many pages exist.
        /// </summary>
        public int PageNumber
        {
            get => _pageNumber;
            set
            {
                // Integer equality check. Setting 0 on a new item raises nothing, since the field
                // already starts at 0.
                if (_pageNumber == value)
                {
                    return;
                }

                // The field is stored before the event fires, so a handler that reads PageNumber
                // gets the new value.
                _pageNumber = value;
                OnPropertyChanged(nameof(PageNumber));
            }
        }

        public string Title
        {
            get => _title;
            set
            {
                // Ordinal compare: "Help" and "help" differ and raise a change, while null to null
                // does not.
                if (string.Equals(_title, value, StringComparison.Ordinal))
                {
                    return;
                }

                _title = value;
                OnPropertyChanged(nameof(Title));
            }
        }

        /// <summary>
        /// Instruction1 to Instruction5 are independent text slots; any of them can stay null while
        /// others are filled.
        /// </summary>
        public string Instruction1
        {
            get => _instruction1;
            set
            {
                // Setting an unset instruction to an empty string counts as a change from null and
                // notifies bindings.
                if (string.Equals(_instruction1, value, StringComparison.Ordinal))
                {
                    return;
                }

                _instruction1 = value;
                OnPropertyChanged(nameof(Instruction1));
            }
        }

        public string Instruction2
        {
            get => _instruction2;
            set
            {
                if (string.Equals(_instruction2, value, StringComparison.Ordinal))
                {
                    return;
                }

                _instruction2 = value;
                OnPropertyChanged(nameof(Instruction2));
            }
        }

        public string Instruction3
        {
            get => _instruction3;
            set
            {
                if (string.Equals(_instruction3, value, StringComparison.Ordinal))
                {
                    return;
                }

                _instruction3 = value;
                OnPropertyChanged(nameof(Instruction3));
            }
        }

        public string Instruction4
        {
            get => _instruction4;
            set
            {
                if (string.Equals(_instruction4, value, StringComparison.Ordinal))
                {
                    return;
                }

                _instruction4 = value;
                OnPropertyChanged(nameof(Instruction4));
            }
        }

        public string Instruction5
        {
            get => _instruction5;
            set
            {
                if (string.Equals(_instruction5, value, StringComparison.Ordinal))
                {
                    return;
                }

                _instruction5 = value;
                OnPropertyChanged(nameof(Instruction5));
            }
        }

        /// <summary>
        /// Image properties hold strings, not image objects, and the value reaches bindings
        /// unchanged.
        /// </summary>
        public string InstructionImage1
        {
            get => _instructionImage1;
            set
            {
                if (string.Equals(_instructionImage1, value, StringComparison.Ordinal))
                {
                    return;
                }

                _instructionImage1 = value;
                OnPropertyChanged(nameof(InstructionImage1));
            }
        }

        public string InstructionImage2
        {
            get => _instructionImage2;
            set
            {
                if (string.Equals(_instructionImage2, value, StringComparison.Ordinal))
                {
                    return;
                }

                _instructionImage2 = value;
                OnPropertyChanged(nameof(InstructionImage2));
            }
        }

        public string InstructionImage3
        {
            get => _instructionImage3;
            set
            {
                if (string.Equals(_instructionImage3, value, StringComparison.Ordinal))
                {
                    return;
                }

                _instructionImage3 = value;
                OnPropertyChanged(nameof(InstructionImage3));
            }
        }

        /// <summary>
        /// Username is a plain bindable string like the others; nothing here trims or validates it.
        /// </summary>
        public string Username
        {
            get => _username;
            set
            {
                if (string.Equals(_username, value, StringComparison.Ordinal))
                {
                    return;
                }

                _username = value;
                OnPropertyChanged(nameof(Username));
            }
        }

        public string Code
        {
            get => _code;
            set
            {
                if (string.Equals(_code, value, StringComparison.Ordinal))
                {
                    return;
                }

                // Assigning null clears Code and raises a notification whenever a value was set
                // before.
                _code = value;
                OnPropertyChanged(nameof(Code));
            }
        }

        /// <summary>
        /// Each button caption matches its numbered command only by name; nothing in the code links
        /// Button1Text to Button1Command.
        /// </summary>
        public string Button1Text
        {
            get => _button1Text;
            set
            {
                if (string.Equals(_button1Text, value, StringComparison.Ordinal))
                {
                    return;
                }

                _button1Text = value;
                OnPropertyChanged(nameof(Button1Text));
            }
        }

        public string Button2Text
        {
            get => _button2Text;
            set
            {
                if (string.Equals(_button2Text, value, StringComparison.Ordinal))
                {
                    return;
                }

                _button2Text = value;
                OnPropertyChanged(nameof(Button2Text));
            }
        }

        public string Button3Text
        {
            get => _button3Text;
            set
            {
                if (string.Equals(_button3Text, value, StringComparison.Ordinal))
                {
                    return;
                }

                _button3Text = value;
                OnPropertyChanged(nameof(Button3Text));
            }
        }

        /// <summary>
        /// Label1 and Label2 are further free-text slots with the same ordinal change check.
        /// </summary>
        public string Label1
        {
            get => _label1;
            set
            {
                if (string.Equals(_label1, value, StringComparison.Ordinal))
                {
                    return;
                }

                _label1 = value;
                OnPropertyChanged(nameof(Label1));
            }
        }

        public string Label2
        {
            get => _label2;
            set
            {
                if (string.Equals(_label2, value, StringComparison.Ordinal))
                {
                    return;
                }

                _label2 = value;
                OnPropertyChanged(nameof(Label2));
            }
        }

        /// <summary>
        /// Unless the command type overrides Equals, this check is reference equality. Assigning
        /// the same instance is ignored, while a new instance always notifies, even if it behaves
        /// the same.
        /// </summary>
        public ICommand Button1Command
        {
            get => _button1Command;
            set
            {
                // Equals(null, null) is true, so clearing a command that is already empty raises
                // nothing.
                if (Equals(_button1Command, value))
                {
                    return;
                }

                // The field is updated before notifying, so handlers that read Button1Command see
                // the new command.
                _button1Command = value;
                OnPropertyChanged(nameof(Button1Command));
            }
        }

        public ICommand Button2Command
        {
            get => _button2Command;
            set
            {
                if (Equals(_button2Command, value))
                {
                    return;
                }

                _button2Command = value;
                OnPropertyChanged(nameof(Button2Command));
            }
        }

        public ICommand Button3Command
        {
            get => _button3Command;
            set
            {
                if (Equals(_button3Command, value))
                {
                    return;
                }

                _button3Command = value;
                OnPropertyChanged(nameof(Button3Command));
            }
        }

        /// <summary>
        /// None of these fields has an initializer, so strings and commands start null and the page
        /// number starts at 0.
        /// </summary>
        private int _pageNumber;
        private string _title;
        private string _instruction1;
        private string _instruction2;
        private string _instruction3;
        private string _instruction4;
        private string _instruction5;
        private string _instructionImage1;
        private string _instructionImage2;
        private string _instructionImage3;
        private string _username;
        private string _code;
        private string _button1Text;
        private string _button2Text;
        private string _button3Text;
        private string _label1;
        private string _label2;
        private ICommand _button1Command;
        private ICommand _button2Command;
        private ICommand _button3Command;
    }
}
