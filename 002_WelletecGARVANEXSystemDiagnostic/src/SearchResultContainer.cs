/*
 * Holds view-model state for a search result display and for a progress indicator, and both
 * classes raise PropertyChanged so bound views can update. ProgressInfo raises the event only when
 * Percent, ProgressBarShow or StatusText actually changes. SearchResultContainer keeps a list of
 * SearchResultRow items and up to three column headers, each with a flag saying whether that
 * column is shown. Setting a header turns its flag on, and Clear turns the flags off again. Its
 * plain fields raise no event on their own, so changes to them are signaled only through
 * OnPropertyChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Media.Animation;
using System.Windows.Controls;



namespace Welletec.GARVANEX.SystemDiagnosticDesktop
{
	public class ProgressInfo : INotifyPropertyChanged
	{
		int percento;
		public int Percent { get => percento; 
			set {
				// Returning early on an equal value means that assigning the same value again does
				// not notify bound views.
				if (percento == value) return; 
				percento = value; 
				PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Percent")); 
			}
		}
		bool progressBarSWhow;
		public bool ProgressBarShow
		{
			get => progressBarSWhow;
			set
			{
				if (progressBarSWhow == value) return;
				progressBarSWhow = value;
				PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("ProgressBarShow"));
			}
		}
		string statusText;
		public string StatusText { get => statusText; 
			set {
				if (statusText == value) return;
				statusText = value;
				PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("StatusText"));
			} 
		}

		public ProgressInfo()
		{
			percento = 0;
			statusText = "";
		}
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// CallerMemberName fills prop with the calling member's name, so a property setter can
		/// call this with no argument.
		/// </summary>
		public void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] String prop = "")
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(prop));
		}
	}
	public class SearchResultContainer:INotifyPropertyChanged
	{
        public List<SearchResultRow> Data;
        public bool Activated { get; set; }
        public string Header1 = "Данные1";
		public string Header2 = "Данные2";
		public string Header3 = "Данные3";
		public bool Data1Show;
		public bool Data2Show;
		public bool Data3Show;
		public bool PropHeaderShow;
		public bool PropValueShow;

		public Control FocusedControl { get; set; }

        public SearchResultContainer()
		{
			Data = new List<SearchResultRow>();
			Data1Show = false;
			Data2Show = false;
			Data3Show = false;
			Header1 = "";
			Header2 = "";
			Header3 = "";
			PropHeaderShow = true;
			PropValueShow = true;
			FocusedControl = null;
        }
		public SearchResultContainer(Control focusedControl):this() 
		{
            FocusedControl = focusedControl;
        }

        /// <summary>
        /// Only 1, 2 and 3 have an effect, and any other num changes nothing.
        /// </summary>
        public void SetHeader(int num, string header)
		{
			if (num == 1)
			{
				Data1Show = true;
				Header1 = header;
			}
			if(num == 2)
			{
				Data2Show = true;
				Header2 = header;
			}
			if(num == 3)
			{
				Data3Show = true;
				Header3 = header;
			}
		}

		/// <summary>
		/// An empty argument leaves that column's header and flag unchanged, so SetHeader("", "B")
		/// changes only column 2.
		/// </summary>
		public void SetHeader(string header1 = "", string header2 = "", string header3 = "")
		{
			if(header1 != "")
			{
				Data1Show = true;
				Header1 = header1;
			}
			if(header2 != "")
			{
				Data2Show = true;
				Header2 = header2;
			}
			if (header3 != "")
			{
				Data3Show = true;
				Header3 = header3;
			}
		}

		/// <summary>
		/// Positions are 1-based in list order, so three rows get 1, 2 and 3, and Num matches the
		/// current order only after this runs.
		/// </summary>
		public void Renumeric()
		{
			for(int i = 0; i< Data.Count; i++)
			{
				Data[i].Num = (i + 1);
			}
		}

		/// <summary>
		/// Restores the constructor's defaults and also sets Activated to false, but FocusedControl
		/// is kept.
		/// </summary>
		public void Clear()
		{
			Data.Clear();
            Data1Show = false;
            Data2Show = false;
            Data3Show = false;
            Header1 = "";
            Header2 = "";
            Header3 = "";
            PropHeaderShow = true;
            PropValueShow = true;
			Activated = false;
        }

		public event PropertyChangedEventHandler PropertyChanged;

		public void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] String prop = "")
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(prop));
		}

        /// <summary>
        /// Builds one newline-terminated line per row, with fields joined by " | ", and an empty
        /// Data list gives "".
        /// </summary>
        public override string ToString()
        {
			string res = "";
			foreach(var el in Data)
            {
				res += el.Data1 + " | " + el.Data2 + " |  | " + el.Data3 + " |" + el.PropHeader + " | " + el.PropValue + "\n";
            }

			return res;
        }
    }
}
