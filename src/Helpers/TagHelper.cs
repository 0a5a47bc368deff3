namespace OrganizeYourSearch.Helpers
{
    public static class TagHelper
    {
        //Set Min Font and Max Font size
        private const int MaxFontSize = 20;
        private const int MinFontSize = 12;

        /// <summary>
        /// Maps curFreq linearly onto 12–20. For example, min 2, max 10 and cur 6 give 12 + 4 × (8
        /// / 8) = 16. The cast truncates.
        /// </summary>
        public static int CalculateSizeFactor(long curFreq, long maxFreq, long minFreq)
        {
            double fontSizeRange;

            //Calculate font size range
            if (maxFreq == minFreq)
                fontSizeRange = MaxFontSize - MinFontSize;
            else
                fontSizeRange = (double)(MaxFontSize - MinFontSize) / (maxFreq - minFreq);


            //Calculate size factor/font size
            int sizeFactor = (int) (MinFontSize + ( (curFreq - minFreq) * fontSizeRange) ); 

            return sizeFactor;
        }
    }
}
