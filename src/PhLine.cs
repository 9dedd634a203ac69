/*
 * Field-only record of one int command with four string arguments and four Int32 values, each
 * numbered 1 to 4.
 */
using System;

namespace Brabevia
{
      public class PhLine
        {
            public int command;
            public string arg1;
            public string arg2;
            public string arg3;
            public string arg4;
            public Int32 type1;
            public Int32 type2;
            public Int32 type3;
            public Int32 type4;
           
        }
}
