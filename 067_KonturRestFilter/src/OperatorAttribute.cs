/*
 * Carries the operator text that ToOperatorString reads back from a ComparisonOperator enum
 * member.
 */
using System;

namespace Kontur.Rest.Filter
{
    internal class OperatorAttribute : Attribute
    {
        public readonly string Text;

        public OperatorAttribute(string text)
        {
            Text = text;
        }
    }
}
