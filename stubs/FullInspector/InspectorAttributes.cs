// Stand-in for FullInspector: the inspector attributes and CommentType that the game's fields carry.
using System;

namespace FullInspector {
	public enum CommentType { None, Warning }

	[AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
	public sealed class InspectorCategoryAttribute : Attribute {
		public string Category;
		public InspectorCategoryAttribute(string category) { Category = category; }
	}

	public sealed class InspectorCommentAttribute : Attribute {
		public CommentType Type;
		public string Comment;
		public InspectorCommentAttribute(CommentType type, string comment) { Type = type; Comment = comment; }
	}

	public sealed class InspectorDisabledAttribute : Attribute {
	}

	public sealed class InspectorDividerAttribute : Attribute {
	}

	public sealed class InspectorHeaderAttribute : Attribute {
		public string Header;
		public InspectorHeaderAttribute(string header) { Header = header; }
	}

	public sealed class InspectorHideIfAttribute : Attribute {
		public string ConditionalMemberName;
		public InspectorHideIfAttribute(string conditionalMemberName) { ConditionalMemberName = conditionalMemberName; }
	}

	public sealed class InspectorShowIfAttribute : Attribute {
		public string ConditionalMemberName;
		public InspectorShowIfAttribute(string conditionalMemberName) { ConditionalMemberName = conditionalMemberName; }
	}

	public sealed class InspectorHidePrimaryAttribute : Attribute {
	}

	public sealed class InspectorIndentAttribute : Attribute {
	}

	public sealed class InspectorMarginAttribute : Attribute {
		public int Margin;
		public InspectorMarginAttribute(int margin) { Margin = margin; }
	}

	public sealed class InspectorNameAttribute : Attribute {
		public string DisplayName;
		public InspectorNameAttribute(string displayName) { DisplayName = displayName; }
	}

	public sealed class InspectorOrderAttribute : Attribute {
		public double Order;
		public InspectorOrderAttribute(double order) { Order = order; }
	}

	public sealed class InspectorRangeAttribute : Attribute {
		public float Min, Max, Step;
		public InspectorRangeAttribute(float min, float max, float step) { Min = min; Max = max; Step = step; }
	}

	public sealed class InspectorTooltipAttribute : Attribute {
		public string Tooltip;
		public InspectorTooltipAttribute(string tooltip) { Tooltip = tooltip; }
	}

	public sealed class ShowInInspectorAttribute : Attribute {
	}

	public sealed class NotSerializedAttribute : Attribute {
	}
}
