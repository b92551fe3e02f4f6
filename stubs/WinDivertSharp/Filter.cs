// Stand-in for WinDivert's filter language, the part that NetImpair's filters use:
// tcp.SrcPort == N, tcp.DstPort == N, "or" and parentheses.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace WinDivertSharp
{
    internal class FilterException : Exception
    {
        public readonly uint Position;

        public FilterException(string message, int position) : base(message)
        {
            Position = (uint)position;
        }
    }

    internal class Filter
    {
        private readonly List<Match> tokens = new List<Match>();
        private readonly int end;
        private int next;

        private Filter(string text)
        {
            end = text.Length;
            foreach (Match token in Regex.Matches(text, @"[()]|[^\s()]+"))
            {
                tokens.Add(token);
            }
        }

        /// <summary>Parses a filter into a test on a packet's ports; throws FilterException with the position of the fault.</summary>
        public static Func<WinDivertParseResult, bool> Parse(string text)
        {
            Filter filter = new Filter(text ?? "");
            if (filter.tokens.Count == 0) throw new FilterException("Filter expression is empty", 0);
            Func<WinDivertParseResult, bool> test = filter.Or();
            if (filter.next < filter.tokens.Count) throw filter.Error("Unexpected token");
            return test;
        }

        private FilterException Error(string message)
        {
            return new FilterException(message, next < tokens.Count ? tokens[next].Index : end);
        }

        private string Peek()
        {
            return next < tokens.Count ? tokens[next].Value : null;
        }

        private Func<WinDivertParseResult, bool> Or()
        {
            Func<WinDivertParseResult, bool> left = Term();
            while (Peek() == "or")
            {
                next++;
                Func<WinDivertParseResult, bool> first = left, second = Term();
                left = p => first(p) || second(p);
            }
            return left;
        }

        private Func<WinDivertParseResult, bool> Term()
        {
            if (Peek() == "(")
            {
                next++;
                Func<WinDivertParseResult, bool> inner = Or();
                if (Peek() != ")") throw Error("Expected ')'");
                next++;
                return inner;
            }
            string field = Peek();
            // Only these two fields are known here. Real WinDivert filters also take other fields
            // and the operators and, not and ||, which this parser rejects.
            if (field != "tcp.SrcPort" && field != "tcp.DstPort") throw Error("Unknown field");
            next++;
            if (Peek() != "==") throw Error("Expected '=='");
            next++;
            ushort port;
            if (!ushort.TryParse(Peek(), out port)) throw Error("Expected a port number");
            next++;
            if (field == "tcp.SrcPort") return p => p.SrcPort == port;
            return p => p.DstPort == port;
        }
    }
}
