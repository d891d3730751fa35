/*
 * Holds the name, subtitle and description shown for one attraction, on top of the slide behaviour
 * it inherits, and raises a change notification through OnPropertyChanged whenever one of these
 * strings is set to a different value. Comparison is ordinal, so a change in letter case alone
 * counts as a new value.
 */
using System;
using GARDEVIK.Models;
using GARDEVIK.Models.Extensions;

namespace GARDEVIK.ViewModels
{
    public class AttractionViewModel : AbstractSlidesViewModel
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
                // Ordinal equality treats two nulls as equal, so assigning null over null raises
                // nothing.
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
                if (String.Equals(description, value, StringComparison.Ordinal))
                    return;
                description = value;
                OnPropertyChanged("Description");
            }
        }
    }
}
