// Stand-in for PlayMaker (HutongGames.PlayMaker): the editor attributes the actions carry (no runtime effect).
using System;

namespace HutongGames.PlayMaker {
	/// <summary>
	/// Every constructor here drops its arguments, while PlayMaker's attributes keep them for the
	/// editor to read.
	/// </summary>
	public class ActionCategoryAttribute : Attribute {
		public ActionCategoryAttribute(string category) { }
		public ActionCategoryAttribute(ActionCategory category) { }
	}

	public class TooltipAttribute : Attribute {
		public TooltipAttribute(string text) { }
	}

	public class RequiredFieldAttribute : Attribute { }

	public class UIHintAttribute : Attribute {
		public UIHintAttribute(UIHint hint) { }
	}

	public class ActionSectionAttribute : Attribute {
		public ActionSectionAttribute(string section) { }
	}

	public class HasFloatSliderAttribute : Attribute {
		public HasFloatSliderAttribute(float minValue, float maxValue) { }
	}

	public class ObjectTypeAttribute : Attribute {
		public ObjectTypeAttribute(Type objectType) { }
	}

	public class ArrayEditorAttribute : Attribute {
		public ArrayEditorAttribute(VariableType variableType) { }
	}

	public class CheckForComponentAttribute : Attribute {
		public CheckForComponentAttribute(Type type) { }
	}
}
