using System;

namespace A_Dalrilin_Game
{
    struct dialogue
    {
        public Int16 characterIndex;
        public string[] Lines;
        public Int32 MaxNumberofLines;
    }
}
