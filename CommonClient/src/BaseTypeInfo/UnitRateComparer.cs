/*
 * Orders hash objects by their "unitrate" value from smallest to largest, and breaks ties by
 * "nunit" from largest to smallest.
 */
using System.Collections.Generic;
using Carpa.Collections;

namespace CommonClient.BaseTypeInfo {
    class UnitRateComparer : IComparer<IHashObject> {
        #region IComparer<IHashObject> 成员

        public int Compare(IHashObject x, IHashObject y) {
            // A missing "unitrate" counts as 0, and a missing "nunit" counts as 1.
            double xrate = x.GetValue<double>("unitrate", 0);
            double yrate = y.GetValue<double>("unitrate", 0);

            int xunit = x.GetValue<int>("nunit", 1);
            int yunit = y.GetValue<int>("nunit", 1);

            // Equal rates fall back to unit order, reversed. For example, two objects with rate
            // 2.0 and nunit 3 and 1 give -1, so nunit 3 sorts first.
            if (xrate == yrate) {
                if (xunit>yunit) {
                    return -1;
                } else if (xunit<yunit) {
                    return 1;
                } else {
                    return 0;
                }
            } else {
                if (xrate > yrate) {
                    return 1;
                } else {
                    return -1;
                }
            }
            
            
        }

        #endregion
    }
}
