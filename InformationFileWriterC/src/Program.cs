/*
 * Expands a template given as the second command-line argument and either prints the result or
 * writes it to a file named by the first argument. Main picks the destination and passes the
 * template to checkString, which splits it on '$' and treats every odd-numbered piece as a
 * placeholder: a date with an optional format, the current time, or a list of environment
 * variables tried in order. When writing a file, checkString also reports unresolved names on the
 * console, so the diagnostics stay out of the file. With fewer than two arguments Main prints
 * usage help instead.
 */
using System;
using System.Text;
using System.IO;

namespace InformationFileWriterC
{
    class Program
    {
        static void Main(string[] args)
        {
            string text;
            // Only args[0] and args[1] are read and any further arguments are ignored; a single
            // argument falls through to the help text.
            if (args.Length > 1) {
                // ToLower makes the check case-insensitive, so "NOFILE" also selects console
                // output, as does an empty first argument. Here comments is false, so the console
                // shows only the expanded text.
                if ((args[0].ToLower() == "nofile") || (args[0].ToLower() == "")) {
                    text = checkString(args[1], false);
                    Console.WriteLine(text);        
                } else { 

                // FileMode.Create replaces an existing file or creates a new one; an invalid path
                // throws, and nothing here catches it.
                using (FileStream fileStream = new FileStream(args[0], FileMode.Create))
                {
                    // Writing through Encoding.UTF8 puts a UTF-8 byte order mark at the start of
                    // the file.
                    using (StreamWriter writer = new StreamWriter(fileStream, Encoding.UTF8))
                    {
                        // Passing true sends warnings about unknown placeholders to the console
                        // while only the expanded text goes into the file.
                        text = checkString(args[1], true);
                        writer.WriteLine(text);
                        // Close flushes the line to disk; the surrounding using blocks then
                        // dispose the already closed writer and stream, which is harmless.
                        writer.Close();
                    }
                }
                }
            }
            else
            {
                Console.WriteLine("Copyright by Northwind 2010");
                Console.WriteLine("Argument 1 - must be Filename");
                Console.WriteLine("             nofile as Filename writes no File");
                Console.WriteLine("Argument 2 - must be a output String in the following Format");
                Console.WriteLine("             The begin and the end must be quotes");
                Console.WriteLine("             You can use all Charakters, till $");
                Console.WriteLine("             $ u can use for the follwing replacements");
                Console.WriteLine("             $datum$ for a Date");
                Console.WriteLine("             $datum#format$ for a Date");
                //Format Liste für Datum
                Console.WriteLine("format can be");
                // These tokens are .NET custom DateTime format specifiers, and the text after '#'
                // is handed to DateTime.ToString unchanged.
                Console.WriteLine("d \tThe day of the month. Single-digit days will not have a leading zero.");
                Console.WriteLine("dd \tThe day of the month. Single-digit days will have a leading zero. ");
                Console.WriteLine("ddd \tThe abbreviated name of the day of the week, as defined in AbbreviatedDayNames. ");
                Console.WriteLine("dddd \tThe full name of the day of the week, as defined in DayNames. ");
                Console.WriteLine("M \tThe numeric month. Single-digit months will not have a leading zero. ");
                Console.WriteLine("MM \tThe numeric month. Single-digit months will have a leading zero. ");
                Console.WriteLine("MMM \tThe abbreviated name of the month, as defined in AbbreviatedMonthNames. ");
                Console.WriteLine("MMMM \tThe full name of the month, as defined in MonthNames. ");
                Console.WriteLine("y \tThe year without the century. If the year without the century is less than 10, the year is displayed with no leading zero. ");
                Console.WriteLine("yy \tThe year without the century. If the year without the century is less than 10, the year is displayed with a leading zero. ");
                Console.WriteLine("yyyy \tThe year in four digits, including the century. ");
                Console.WriteLine("gg \tThe period or era. This pattern is ignored if the date to be formatted does not have an associated period or era string. ");
                Console.WriteLine("h \tThe hour in a 12-hour clock. Single-digit hours will not have a leading zero.");
                Console.WriteLine("hh \tThe hour in a 12-hour clock. Single-digit hours will have a leading zero. ");
                Console.WriteLine("H \tThe hour in a 24-hour clock. Single-digit hours will not have a leading zero.");
                Console.WriteLine("HH \tThe hour in a 24-hour clock. Single-digit hours will have a leading zero. ");
                Console.WriteLine("m \tThe minute. Single-digit minutes will not have a leading zero.");
                Console.WriteLine("mm \tThe minute. Single-digit minutes will have a leading zero. ");
                Console.WriteLine("s \tThe second. Single-digit seconds will not have a leading zero.");
                Console.WriteLine("ss \tThe second. Single-digit seconds will have a leading zero. ");
                Console.WriteLine("f \tThe fraction of a second in single-digit precision. The remaining digits are truncated. ");
                Console.WriteLine("ff \tThe fraction of a second in double-digit precision. The remaining digits are truncated. ");
                Console.WriteLine("fff \tThe fraction of a second in three-digit precision. The remaining digits are truncated. ");
                Console.WriteLine("ffff \tThe fraction of a second in four-digit precision. The remaining digits are truncated. ");
                Console.WriteLine("fffff \tThe fraction of a second in five-digit precision. The remaining digits are truncated. ");
                Console.WriteLine("ffffff \tThe fraction of a second in six-digit precision. The remaining digits are truncated. ");
                Console.WriteLine("fffffff \tThe fraction of a second in seven-digit precision. The remaining digits are truncated. ");
                Console.WriteLine("t \tThe first character in the AM/PM designator defined in AMDesignator or PMDesignator, if any. ");
                Console.WriteLine("tt \tThe AM/PM designator defined in AMDesignator or PMDesignator, if any. ");
                Console.WriteLine("z \tThe time zone offset ('+' or '-' followed by the hour only). Single-digit hours will not have a leading zero. For example, Pacific Standard Time is '-8'. ");
                Console.WriteLine("zz \tThe time zone offset ('+' or '-' followed by the hour only). Single-digit hours will have a leading zero. For example, Pacific Standard Time is '-08'. ");
                Console.WriteLine("zzz \tThe full time zone offset ('+' or '-' followed by the hour and minutes). Single-digit hours and minutes will have leading zeros. For example, Pacific Standard Time is '-08:00'. ");
                Console.WriteLine(": \tThe default time separator");
                Console.WriteLine("/ \tThe default date separator");
                Console.WriteLine("             $zeit$ for actual pc time");
                Console.WriteLine("             $env_ENVVAR$ for actual pc time");
                Console.WriteLine("ENVVAR is the Environmentvariable");
                Console.WriteLine("             $env_ENVVAR|..$ for actual pc time");
                Console.WriteLine("to substitute Env through next Env if Env not found.");

            }
        }

       /// <summary>
       /// Split yields n+1 pieces for n dollar signs, so even indices are literal text and odd
       /// indices sit between a pair of '$'. For "Built $datum#yyyy$ on $env_HOST$" the pieces are
       /// "Built ", "datum#yyyy", " on ", "env_HOST", "". With an odd number of '$', the last piece
       /// lands on an odd index and is treated as a placeholder.
       /// </summary>
       private static String checkString(String input,Boolean comments) {
            String str = "";

            String[] parts;
            String[] formatParts;
            // sepzeichen is reassigned to '#' inside the loop, but only after the single split on
            // '$' has run, so that split is unaffected.
            char[] sepzeichen = new char[] { '$' };
            String _env;

                parts = input.Split(sepzeichen);
  

            for (int i = 0; i < parts.Length; i++)
            {
                // Literal text is copied unchanged, including empty pieces.
                if (i % 2 == 0)
                {
                    str += parts[i];
                }
                else
                {
                    // Datum
                    if ((parts[i].Length > 4) && (parts[i].ToLower().Substring(0, 5) == "datum"))
                    {
                        // The length test keeps Substring(0, 5) from throwing on short pieces. The
                        // match is a case-insensitive prefix, so any piece starting with "datum"
                        // takes this branch.
                        sepzeichen =  new char[] {'#'} ;
                        
                        // "datum#dd.MM.yyyy" splits into "datum" and "dd.MM.yyyy"; text after a
                        // second '#' is dropped.
                        formatParts = parts[i].Split(sepzeichen);
                        if (formatParts.Length > 1)
                        {
                            
                     // Formatting follows the current culture, and an invalid format string makes
                     // ToString throw a FormatException.
                     str += System.DateTime.Now.ToString(formatParts[1]);
                        }
                        else
                        {
                     // The day is not padded but the month is. Year.ToString("D2") still prints
                     // all four digits, since D2 only sets a minimum width. For 5 March 2024 14:07
                     // this gives "5.03.2024 - 14:07". The clock is read once, so all parts are
                     // of the same moment.
                     System.DateTime now = System.DateTime.Now;
                     str += now.Day + "." + now.Month.ToString("D2") + "." + now.Year.ToString("D2")+" - "+
                                            now.Hour.ToString("D2") + ":" + now.Minute.ToString("D2");
                        }

                    } else
                      if (parts[i].ToLower() == "zeit") { 
                            // "zeit" must match the whole piece, ignoring case, and gives a
                            // two-digit 24-hour time, so 9:05 becomes "09:05".
                            System.DateTime now = System.DateTime.Now;
                            str += now.Hour.ToString("D2")+":"+now.Minute.ToString("D2"); 
                      }   else
                      {
                          // The length test needs at least one character after "env_", so a bare
                          // "$env_$" falls through to the unknown-placeholder branch.
                          if ((parts[i].Length > 4) && (parts[i].Substring(0, 4).ToLower() == "env_"))
                          {
                              // "env_HOME|USERPROFILE" yields the names "HOME" and "USERPROFILE",
                              // tried left to right.
                              String[] names = parts[i].Substring(4).Split(new char[] {'|'});

                              for (int k = 0; k < names.Length; k++) {
                                  // The first variable that exists is appended and the loop stops.
                                  // If none exists, nothing is added for this placeholder.
                                  _env = Environment.GetEnvironmentVariable(names[k]);

                                  if (_env != null)
                                  {
                                      str = str + _env;

                                      break;
                                  }
                                  else
                                  {
                                      // Each missing name is reported only when writing a file,
                                      // even if a later name in the list is found.
                                      if (comments) {
                                          Console.WriteLine(names[k]+" not found");} 
                                  }
                              }
                          }
                         else  if ( parts[i] != "") {
                          // An unknown placeholder is put back with its dollar signs, so "$foo$"
                          // stays "$foo$". An empty piece from "$$" adds nothing, because the
                          // check above rejects it.
                          str += "$" + parts[i] + "$";

                             if (comments) Console.WriteLine("Don't know : $" + parts[i] + "$");}
                      }

                }
            }

            // The result joins literal and substituted text with no trailing newline; the caller's
            // WriteLine adds it.
            return str;
        }
    }
}
