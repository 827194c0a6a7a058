using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace BrisaRix.Portal.Client.Components.Layout
{
    /// <summary>
    ///     <para>
    ///         The SkeletonFigure can be used as a content placeholder while data is loading.
    ///     </para>
    ///     <para>
    ///         Additional attributes are applied to the outer element; its <c>class</c> is set
    ///         from <c>AdditionalClasses</c>.
    ///     </para>
    /// </summary>
    /// <example>
    ///     <para>
    ///         The following example shows a skeleton placeholder as an avatar.
    ///     </para>
    ///     <code>
    /// &lt;SkeletonFigure Active="true" WidthCss="3rem" Circle="true" /&gt;
    /// </code>
    ///     <para>
    ///         The following example shows a skeleton placeholder as an header.
    ///     </para>
    ///     <code>
    /// &lt;SkeletonFigure Active="true" WidthCss="30%" Round="false" /&gt;
    /// </code>
    /// </example>
    public class SkeletonFigure : ComponentBase
    {
        /// <summary>
        ///     Defines whether the skeleton should have round corners (this is a stylitic aesthetic)
        /// </summary>
        [Parameter]
        public bool Round { get; set; } = true;

        /// <summary>
        ///     Defines whether the skeleton content is shown in its active state.
        /// </summary>
        [Parameter]
        public bool Active { get; set; } = true;

        /// <summary>
        ///     Specifies the width of the skeleton.
        /// </summary>
        [Parameter]
        public string WidthCss { get; set; } = "2rem";

        /// <summary>
        ///     Specifies the height of the skeleton.
        /// </summary>
        [Parameter]
        public string HeightCss { get; set; } = "2rem";

        /// <summary>
        ///     Specifies whether the skeleton is drawn as a circle.
        /// </summary>
        [Parameter]
        public bool Circle { get; set; }

        /// <summary>
        ///     Captures additional attributes applied to the outer element.
        /// </summary>
        [Parameter(CaptureUnmatchedValues = true)]
        public IDictionary<string, object> AdditionalAttributes { get; set; }

        /// <summary>
        /// The value replaces the class attribute on the outer element. It is appended after
        /// "skeleton", so an empty value leaves just the base class.
        /// </summary>
        [Parameter]
        public string AdditionalClasses { get; set; } = string.Empty;
        
        /// <summary>
        /// The CSS values are inserted as given. For example, "50%" and "1em" give "width: 50%;
        /// height: 1em".
        /// </summary>
        private string AvatarClassContainerStyle => $"width: {WidthCss}; height: {HeightCss}";

        protected string ClassString
        {
            get
            {
                return CssBuilder.Default("skeleton-content")
                        .AddClass("active", Active)
                        .AddClass("round", Round)
                        .Build();
            }
        }

        private string AvatarClassString
        {
            get
            {
                // Exactly one of "circle" or "w-100 h-100" is always added, so a non-circle fills
                // the sized container.
                return CssBuilder.Default("skeleton-avatar")
                        .AddClass("circle", Circle)
                        .AddClass("w-100 h-100", !Circle)
                        .Build();
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            // Captured attributes are written before class. A "class" passed this way is then
            // overridden by the fixed class attribute.
            __builder.AddMultipleAttributes(1, AdditionalAttributes);
            __builder.AddAttribute(2, "class", "skeleton  " + AdditionalClasses);
            __builder.OpenElement(3, "div");
            __builder.AddAttribute(4, "class", ClassString);
            __builder.AddAttribute(5, "style", AvatarClassContainerStyle);
            __builder.OpenElement(6, "div");
            __builder.AddAttribute(7, "class", AvatarClassString);
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
        }

        public class CssBuilder
        {
            private readonly List<string> _stringBuffer;

            private CssBuilder(string value)
            {
                // A null or empty base value is skipped, so Default() with no argument starts with
                // no classes.
                _stringBuffer = new(); AddClass(value);
            }

            public string Build()
            {
                // With no classes this returns null rather than an empty string.
                return _stringBuffer.Any() switch
                {
                    true => string.Join(" ", _stringBuffer),
                    _ => default
                };
            }

            public static CssBuilder Default(string value = null) => new(value);

            /// <summary>
            /// A one-argument call binds here rather than to the overload with the optional flag,
            /// because C# prefers the candidate that needs no default argument.
            /// </summary>
            public CssBuilder AddClass(string value)
            {
                if (!string.IsNullOrEmpty(value))
                    _stringBuffer.Add(value);

                return this;
            }

            /// <summary>
            /// When the flag is false the builder is returned unchanged, which lets conditional
            /// classes be chained.
            /// </summary>
            public CssBuilder AddClass(string value, bool when = true) => when switch
            {
                true => AddClass(value),
                _ => this
            };
        }
    }
}
