// Part of the FastColoredTextBox stand-in (see FastColoredTextBox.cs).
using System;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace FastColoredTextBoxNS
{
    /// <summary>
    /// Languages the highlighter knows; Custom leaves the text uncoloured.
    /// </summary>
    public enum Language
    {
        Custom, CSharp, HTML, PHP, SQL
    }

    /// <summary>
    /// Raised with FastColoredTextBox.TextChanged.
    /// </summary>
    public class TextChangedEventArgs : EventArgs
    {
    }

    /// <summary>
    /// Colours keywords, strings and comments, or for HTML tags, attribute names, attribute values
    /// and comments. The rules run in order, so a later one wins where two overlap.
    /// </summary>
    public class SyntaxHighlighter
    {
        private const string CStrings = @"@""(?:[^""]|"""")*""|""(?:\\.|[^""\\\n])*""|'(?:\\.|[^'\\\n])*'";

        private static readonly Rule[] CSharpRules =
        {
            new Rule(@"\b(?:abstract|as|base|bool|break|byte|case|catch|char|class|const|continue|decimal|default|delegate|do|double|else|enum|event|false|finally|float|for|foreach|if|in|int|interface|internal|is|long|namespace|new|null|object|out|override|private|protected|public|readonly|ref|return|static|string|struct|switch|this|throw|true|try|typeof|uint|using|var|virtual|void|while)\b", Color.Blue),
            new Rule(CStrings, Color.Brown),
            new Rule(@"//[^\n]*|/\*[\s\S]*?\*/", Color.Green)
        };

        private static readonly Rule[] PhpRules =
        {
            new Rule(@"\b(?:array|as|break|case|class|const|continue|default|do|echo|else|elseif|empty|false|for|foreach|function|global|if|include|isset|list|new|null|print|private|public|require|return|static|switch|true|unset|var|while)\b|<\?php|\?>", Color.Blue, RegexOptions.IgnoreCase),
            new Rule(@"\$\w+", Color.Maroon),
            new Rule(CStrings, Color.Brown),
            new Rule(@"//[^\n]*|#[^\n]*|/\*[\s\S]*?\*/", Color.Green)
        };

        private static readonly Rule[] SqlRules =
        {
            new Rule(@"\b(?:add|all|alter|and|as|asc|between|by|create|delete|desc|distinct|drop|exists|from|group|having|in|index|inner|insert|into|is|join|left|like|not|null|on|or|order|outer|primary|key|right|select|set|table|union|update|values|view|where)\b", Color.Blue, RegexOptions.IgnoreCase),
            new Rule(@"'(?:[^']|'')*'", Color.Brown),
            new Rule(@"--[^\n]*|/\*[\s\S]*?\*/", Color.Green)
        };

        private static readonly Rule[] HtmlRules =
        {
            new Rule(@"</?[\w:-]+|/?>", Color.Blue),
            new Rule(@"(?<=<[\w:-]+\s[^<>]*)[\w:-]+(?=\s*=)", Color.Red),
            new Rule(@"(?<=<[\w:-]+\s[^<>]*=\s*)(?:""[^""]*""|'[^']*'|[^\s""'<>]+)", Color.Brown),
            new Rule(@"<!--[\s\S]*?-->", Color.Green)
        };

        /// <summary>
        /// Colours the text of box for language.
        /// </summary>
        internal void HighlightSyntax(Language language, RichTextBox box)
        {
            Rule[] rules;
            switch (language)
            {
                case Language.CSharp: rules = CSharpRules; break;
                case Language.HTML: rules = HtmlRules; break;
                case Language.PHP: rules = PhpRules; break;
                case Language.SQL: rules = SqlRules; break;
                default: return;
            }
            string text = box.Text;
            foreach (Rule rule in rules)
            {
                foreach (Match m in rule.Regex.Matches(text))
                {
                    // Colouring moves the box's selection onto each match and leaves it on the
                    // last one. The real FastColoredTextBox highlighter takes a Range and styles
                    // it without moving the selection.
                    box.Select(m.Index, m.Length);
                    box.SelectionColor = rule.Color;
                }
            }
        }

        private class Rule
        {
            public readonly Regex Regex;
            public readonly Color Color;

            public Rule(string pattern, Color color, RegexOptions options = RegexOptions.None)
            {
                Regex = new Regex(pattern, options);
                Color = color;
            }
        }
    }
}
