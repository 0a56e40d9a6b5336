// Stands in for the ArcGIS Runtime SDK's Esri.ArcGISRuntime.Symbology namespace (not served here):
// symbols and renderers hold what they are given; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Esri.ArcGISRuntime.Symbology
{
    public enum SimpleMarkerSymbolStyle
    {
        Circle
    }

    public enum SimpleLineSymbolStyle
    {
        Solid,
        Dash
    }

    public enum HorizontalAlignment
    {
        Center
    }

    public enum VerticalAlignment
    {
        Middle
    }

    public abstract class Symbol
    {
    }

    public class SimpleLineSymbol : Symbol
    {
        public SimpleLineSymbolStyle Style { get; set; }
        public Color Color { get; set; }
        public double Width { get; set; }

        public SimpleLineSymbol(SimpleLineSymbolStyle style, Color color, double dWidth)
        {
            Style = style;
            Color = color;
            Width = dWidth;
        }
    }

    public class SimpleMarkerSymbol : Symbol
    {
        public SimpleMarkerSymbolStyle Style { get; set; }
        public Color Color { get; set; }
        public double Size { get; set; }
        public SimpleLineSymbol Outline { get; set; }

        public SimpleMarkerSymbol(SimpleMarkerSymbolStyle style, Color color, double dSize)
        {
            Style = style;
            Color = color;
            Size = dSize;
        }
    }

    public class PictureMarkerSymbol : Symbol
    {
        public Uri Uri { get; private set; }
        public double Width { get; set; }
        public double Height { get; set; }

        public PictureMarkerSymbol(Uri uri)
        {
            // Only keeps the Uri and never fetches the image, whereas the SDK symbol loads its
            // image from that Uri.
            Uri = uri;
        }
    }

    public class TextSymbol : Symbol
    {
        public string Text { get; set; }
        public Color Color { get; set; }
        public double Size { get; set; }
        public string FontFamily { get; set; }
        public HorizontalAlignment HorizontalAlignment { get; set; }
        public VerticalAlignment VerticalAlignment { get; set; }

        public TextSymbol()
        {
        }

        public TextSymbol(string sText, Color color, double dSize, HorizontalAlignment hAlign, VerticalAlignment vAlign)
        {
            Text = sText;
            Color = color;
            Size = dSize;
            HorizontalAlignment = hAlign;
            VerticalAlignment = vAlign;
        }
    }

    public abstract class Renderer
    {
        internal abstract Renderer Copy();
    }

    public class SimpleRenderer : Renderer
    {
        public Symbol Symbol { get; set; }

        public SimpleRenderer(Symbol symbol)
        {
            Symbol = symbol;
        }

        internal override Renderer Copy()
        {
            return new SimpleRenderer(Symbol);
        }
    }

    public class UniqueValue
    {
        public string Description { get; private set; }
        public string Label { get; private set; }
        public Symbol Symbol { get; private set; }
        public object Value { get; private set; }

        public UniqueValue(string sDescription, string sLabel, Symbol symbol, object value)
        {
            Description = sDescription;
            Label = sLabel;
            Symbol = symbol;
            Value = value;
        }
    }

    public class UniqueValueRenderer : Renderer
    {
        public List<string> FieldNames { get; private set; }
        public List<UniqueValue> UniqueValues { get; private set; }
        public Symbol DefaultSymbol { get; set; }
        public string DefaultLabel { get; set; }

        public UniqueValueRenderer()
        {
            FieldNames = new List<string>();
            UniqueValues = new List<UniqueValue>();
        }

        internal override Renderer Copy()
        {
            UniqueValueRenderer copy = new UniqueValueRenderer();
            copy.FieldNames.AddRange(FieldNames);
            copy.UniqueValues.AddRange(UniqueValues);
            copy.DefaultSymbol = DefaultSymbol;
            copy.DefaultLabel = DefaultLabel;
            return copy;
        }
    }
}
