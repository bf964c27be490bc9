/*
 * Two comparers order applicationData for List.Sort, one by ApplicationName and one by TotalSize,
 * with SortingMethod.Desc reversing either.
 */
using System;
using System.Collections.Generic;

namespace appSiege
{
    public class appComparer : IComparer<appSeige.applicationData>
    {
        private SortingMethod _sort;

        public appComparer(SortingMethod sort)
        {
            _sort = sort;
        }

        public int Compare(appSeige.applicationData x, appSeige.applicationData y)
        {
            // string.CompareTo compares using the current culture.
            int result = x.ApplicationName.CompareTo(y.ApplicationName);

            if (_sort == SortingMethod.Desc)
                return -result;
            else return result;

        }
    }

    public class appComparerBySize : IComparer<appSeige.applicationData>
    {
        private SortingMethod _sort;

        public appComparerBySize(SortingMethod sort)
        {
            _sort = sort;
        }

        public int Compare(appSeige.applicationData x, appSeige.applicationData y)
        {
            // The long difference is reduced to its sign instead of being cast to int, which could
            // overflow. For example, sizes 300 and 100 give 200 and return 1, or -1 with Desc.
            long result = x.TotalSize - y.TotalSize;

            if (_sort == SortingMethod.Desc)
                result *= -1;

            if (result > 0)
                return 1;

            if (result == 0)
                return 0;

            if (result < 0)
                return -1;

            return 0;
        }
    }
}
