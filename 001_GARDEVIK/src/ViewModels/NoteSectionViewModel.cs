/*
 * Bindable name, subtitle and description for one section of a note. NoteViewModel.Load creates
 * one per section row with a translated Name and Description, and AddItems uses each as the
 * binding context of a slide control. Each setter returns early on an ordinal match, so only real
 * changes reach OnPropertyChanged.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System;
using Xamarin.Forms;
using GARDEVIK.Models.Extensions;
using GARDEVIK.Views;

namespace GARDEVIK.ViewModels
{
    public class NoteSectionViewModel : AbstractSlidesViewModel
    {
        private string name;
        private string subTitle;
        private string description;

        public string Name
        {
            get
            {
                return name;
            }

            set
            {
                if (String.Equals(name, value, StringComparison.Ordinal))
                    return;
                name = value;
                OnPropertyChanged("Name");
            }
        }

        public string Subtitle
        {
            get
            {
                return subTitle;
            }

            set
            {
                if (String.Equals(subTitle, value, StringComparison.Ordinal))
                    return;
                subTitle = value;
                OnPropertyChanged("Subtitle");
            }
        }

        public string Description
        {
            get
            {
                return description;
            }

            set
            {
                // A difference only in letter case, such as "Tower" versus "tower", passes this
                // check and notifies.
                if (String.Equals(description, value, StringComparison.Ordinal))
                    return;
                description = value;
                OnPropertyChanged("Description");
            }
        }
    }
}
