/*
 * A command struct describing a modal popup: header text and sprite key, description, two footers,
 * three button labels with matching callbacks, a ForceYes flag, an AlignmentType and margins. The
 * strings, ForceYes and AlignmentType round-trip through JSON; the callbacks and Margins exist
 * only in the struct instance.
 */
using uFrame.Serialization;
using uFrame.Json;
using uFrame.MVVM;
using UnityEngine;

namespace Welravia
{
	public struct ShowModalPopupCommand : uFrame.MVVM.IJSonSerializable
	{

		private string _Header;
		public string Header
		{
			get { return _Header; }
			set { _Header = value; }
		}

		private string _HeaderImgSpriteKey;
		public string HeaderImgSpriteKey
		{
			get { return _HeaderImgSpriteKey; }
			set { _HeaderImgSpriteKey = value; }
		}

		private string _Description;
		public string Description
		{
			get { return _Description; }
			set { _Description = value; }
		}

		private string _Footer1;
		public string Footer1
		{
			get { return _Footer1; }
			set { _Footer1 = value; }
		}

		private string _Footer2;
		public string Footer2
		{
			get { return _Footer2; }
			set { _Footer2 = value; }
		}

		private string _Button1Description;
		public string Button1Description
		{
			get { return _Button1Description; }
			set { _Button1Description = value; }
		}

		private string _Button2Description;
		public string Button2Description
		{
			get { return _Button2Description; }
			set { _Button2Description = value; }
		}

		private string _Button3Description;
		public string Button3Description
		{
			get { return _Button3Description; }
			set { _Button3Description = value; }
		}

		/// <summary>
		/// Delegates have no JSON form, so the three button callbacks are skipped by Serialize and
		/// stay null after Deserialize on a fresh struct.
		/// </summary>
		private UnityEngine.Events.UnityAction _Button1Callback;
		public UnityEngine.Events.UnityAction Button1Callback
		{
			get { return _Button1Callback; }
			set { _Button1Callback = value; }
		}

		private UnityEngine.Events.UnityAction _Button2Callback;
		public UnityEngine.Events.UnityAction Button2Callback
		{
			get { return _Button2Callback; }
			set { _Button2Callback = value; }
		}

		private UnityEngine.Events.UnityAction _Button3Callback;
		public UnityEngine.Events.UnityAction Button3Callback
		{
			get { return _Button3Callback; }
			set { _Button3Callback = value; }
		}

		private bool _ForceYes;
		public bool ForceYes
		{
			get { return _ForceYes; }
			set { _ForceYes = value; }
		}

		private AlignmentType _AlignmentType;
		public AlignmentType AlignmentType
		{
			get { return _AlignmentType; }
			set { _AlignmentType = value; }
		}

		/// <summary>
		/// Margins is neither written nor read, so it survives only in memory.
		/// </summary>
		private Vector4 _Margins;
		public Vector4 Margins
		{
			get { return _Margins; }
			set { _Margins = value; }
		}

		/// <summary>
		/// Writes ten keys: eight strings, the ForceYes bool and AlignmentType.
		/// </summary>
		public string Serialize()
		{
			JSONClass wrapper = new JSONClass();
			wrapper.Add("Header", new JSONData(Header));
			wrapper.Add("HeaderImgSpriteKey", new JSONData(HeaderImgSpriteKey));
			wrapper.Add("Description", new JSONData(Description));
			wrapper.Add("Footer1", new JSONData(Footer1));
			wrapper.Add("Footer2", new JSONData(Footer2));
			wrapper.Add("Button1Description", new JSONData(Button1Description));
			wrapper.Add("Button2Description", new JSONData(Button2Description));
			wrapper.Add("Button3Description", new JSONData(Button3Description));
			wrapper.Add("ForceYes", new JSONData(ForceYes));
			// The enum is written as an int, so renumbering AlignmentType members changes how
			// stored popups deserialize.
			wrapper.Add("AlignmentType", new JSONData((int)AlignmentType));
			return wrapper.ToString();
		}

		/// <summary>
		/// Guarded keys keep their current value when absent. Because this is a struct, Deserialize
		/// changes only the copy it is called on, so call it on a variable rather than on a value
		/// returned by a property.
		/// </summary>
		public void Deserialize(string json)
		{
			var wrapper = JSON.Parse(json);
			if (wrapper["Header"] != default(JSONNode))
			{
				Header = wrapper["Header"].AsString;
			}
			if (wrapper["HeaderImgSpriteKey"] != default(JSONNode))
			{
				HeaderImgSpriteKey = wrapper["HeaderImgSpriteKey"].AsString;
			}
			if (wrapper["Description"] != default(JSONNode))
			{
				Description = wrapper["Description"].AsString;
			}
			if (wrapper["Footer1"] != default(JSONNode))
			{
				Footer1 = wrapper["Footer1"].AsString;
			}
			if (wrapper["Footer2"] != default(JSONNode))
			{
				Footer2 = wrapper["Footer2"].AsString;
			}
			if (wrapper["Button1Description"] != default(JSONNode))
			{
				Button1Description = wrapper["Button1Description"].AsString;
			}
			if (wrapper["Button2Description"] != default(JSONNode))
			{
				Button2Description = wrapper["Button2Description"].AsString;
			}
			if (wrapper["Button3Description"] != default(JSONNode))
			{
				Button3Description = wrapper["Button3Description"].AsString;
			}
			if (wrapper["ForceYes"] != default(JSONNode))
			{
				ForceYes = wrapper["ForceYes"].AsBool;
			}
			// Read last and without a presence check; the int is cast straight to the enum, so
			// unknown numbers pass through.
			AlignmentType = (AlignmentType)wrapper["AlignmentType"].AsInt;
		}

	}
}
