/*
 * Expands a nucleotide string holding ambiguity codes into every plain A/C/G/T sequence it can
 * stand for. The constructor fills one list per code letter with that code's bases. GetBadChars
 * finds the positions of letters other than A, C, G and T, GetReplacements looks up a letter's
 * list, and ReplaceBadChars substitutes each base at one position. BuildReplacementSequences
 * applies these position by position, so its result holds every combination.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace FASTqProcessor
{
    public class Nucleic
    {

        /// <summary>
        /// Pairs a code letter with one base it may stand for; a code with several bases appears as
        /// several entries sharing the same Code.
        /// </summary>
        public struct Replacer
        {
            public string Code;
            public string Replaces;
        }
        /// <summary>
        /// Each field holds the entries for the letter it is named after; GetReplacements hands out
        /// these list objects themselves, so a change made through its result alters the table for
        /// later lookups too.
        /// </summary>
        public List<Replacer> R;
        public List<Replacer> Y;
        public List<Replacer> K;
        public List<Replacer> M;
        public List<Replacer> S;
        public List<Replacer> W;
        public List<Replacer> B;
        public List<Replacer> D;
        public List<Replacer> H;
        public List<Replacer> V;
        public List<Replacer> N;
        public List<Replacer> I;

        public Nucleic()
        {
            // Replacer is a struct, so each Add stores a copy of r; setting r.Replaces again
            // afterwards leaves entries already in a list unchanged, which is why one variable can
            // fill every table.
            Replacer r = new Replacer();



            R = new List<Replacer>();
            r.Code = "R";
            r.Replaces = "A";
            R.Add(r);
            r.Replaces = "G";
            R.Add(r);

            Y = new List<Replacer>();
            r.Code = "Y";
            r.Replaces = "C";
            Y.Add(r);
            r.Replaces = "T";
            Y.Add(r);

            K = new List<Replacer>();
            r.Code = "K";
            r.Replaces = "G";
            K.Add(r);
            r.Replaces = "T";
            K.Add(r);

            M = new List<Replacer>();
            r.Code = "M";
            r.Replaces = "A";
            M.Add(r);
            r.Replaces = "C";
            M.Add(r);

            S = new List<Replacer>();
            r.Code = "S";
            r.Replaces = "C";
            S.Add(r);
            r.Replaces = "G";
            S.Add(r);

            W = new List<Replacer>();
            r.Code = "W";
            r.Replaces = "A";
            W.Add(r);
            r.Replaces = "T";
            W.Add(r);

            B = new List<Replacer>();
            r.Code = "B";
            r.Replaces = "C";
            B.Add(r);
            r.Replaces = "G";
            B.Add(r);
            r.Replaces = "T";
            B.Add(r);

            D = new List<Replacer>();
            r.Code = "D";
            r.Replaces = "A";
            D.Add(r);
            r.Replaces = "G";
            D.Add(r);
            r.Replaces = "T";
            D.Add(r);

            H = new List<Replacer>();
            r.Code = "H";
            r.Replaces = "A";
            H.Add(r);
            r.Replaces = "C";
            H.Add(r);
            r.Replaces = "T";
            H.Add(r);

            V = new List<Replacer>();
            r.Code = "V";
            r.Replaces = "A";
            V.Add(r);
            r.Replaces = "C";
            V.Add(r);
            r.Replaces = "G";
            V.Add(r);

            N = new List<Replacer>();
            r.Code = "N";
            r.Replaces = "A";
            N.Add(r);
            r.Replaces = "C";
            N.Add(r);
            r.Replaces = "G";
            N.Add(r);
            r.Replaces = "T";
            N.Add(r);

            I = new List<Replacer>();
            r.Code = "I";
            r.Replaces = "A";
            I.Add(r);
            r.Replaces = "C";
            I.Add(r);
            r.Replaces = "G";
            I.Add(r);
            r.Replaces = "T";
            I.Add(r);

        }
        /// <summary>
        /// Starts from the input alone and, for each ambiguous position in turn, replaces every
        /// sequence gathered so far with all its variants at that position. For "ARN", R at index 1
        /// gives "AAN" and "AGN", then N at index 2 turns each into four: eight sequences, ordered
        /// AAA, AAC, AAG, AAT, AGA and so on.
        /// </summary>
        public List<string> BuildReplacementSequences(string sequence)
        {
            List<string> lstBadSequences = new List<string>();
            List<string> tmp = new List<string>();
            List<Tuple<string, int>> lstBadChars = GetBadChars(sequence);

            // With no ambiguous positions the loop never runs and the result is the input alone;
            // an empty string gives a list holding one empty string.
            lstBadSequences.Add(sequence);

            foreach(Tuple<string,int> tpl in lstBadChars)
            {
                tmp = new List<string>();
                foreach(string tmpSeq in lstBadSequences)
                {
                    tmp.AddRange(ReplaceBadChars(tpl, tmpSeq));
                }
                lstBadSequences.Clear();
                lstBadSequences.AddRange(tmp);
            }

            // A letter outside A, C, G, T that has no table, such as a lower-case base or a gap,
            // yields no variants, so that pass produces nothing and the whole result is empty.
            return lstBadSequences;
        }

        /// <summary>
        /// Records each character other than upper-case A, C, G or T with its index, from the start
        /// onward; the test is case-sensitive.
        /// </summary>
        public List<Tuple<string, int>> GetBadChars(string sequence)
        {
            char[] allowed = { 'A', 'C', 'G', 'T' };
            char[] seq = sequence.ToCharArray();
            List<Tuple<string,int>> badChars = new List<Tuple<string, int>>();
            for (int i = 0; i < sequence.Length; i++)
            {
                if (!allowed.Contains(seq[i]))
                {
                    Tuple<string, int> tpl = new Tuple<string, int>(seq[i].ToString(),i);
                    badChars.Add(tpl);
                }
            }
            return badChars;
        }

        /// <summary>
        /// A letter with no table gets a new empty list from the default branch; a known letter
        /// gets the shared table itself, not a copy.
        /// </summary>
        public List<Replacer> GetReplacements(string nucleotide)
        {
            List<Replacer> lstRep = new List<Replacer>();
            switch (nucleotide)
            {
                case "R":
                    lstRep = R;
                    break;
                case "Y":
                    lstRep = Y;
                    break;
                case "K":
                    lstRep = K;
                    break;
                case "M":
                    lstRep = M;
                    break;
                case "S":
                    lstRep = S;
                    break;
                case "W":
                    lstRep = W;
                    break;
                case "B":
                    lstRep = B;
                    break;
                case "D":
                    lstRep = D;
                    break;
                case "H":
                    lstRep = H;
                    break;
                case "V":
                    lstRep = V;
                    break;
                case "N":
                    lstRep = N;
                    break;
                case "I":
                    lstRep = I;
                    break;
                default:
                    break;
            }

            return lstRep;
        }

        /// <summary>
        /// Builds one variant per entry by cutting the sequence around the recorded index and
        /// inserting the base. Every replacement is one letter, so the length never changes and
        /// indexes taken from the original input still fit later generations.
        /// </summary>
        public List<string> ReplaceBadChars(Tuple<string,int> tpl, string sequence)
        {
            List<string> repSequences = new List<string>();
            List<Replacer> lstRepacers = GetReplacements(tpl.Item1);
            foreach(Replacer r in lstRepacers)
            {
                string newSequence = sequence.Substring(0,tpl.Item2) + r.Replaces + sequence.Substring(tpl.Item2 + 1);
                repSequences.Add(newSequence);
            }
            return repSequences;
        }

    }
}
