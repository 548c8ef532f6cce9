/* Stand-in for the iOS native review controller (StoreKit's review prompt): the game calls
   DisplayReviewController through [DllImport("__Internal")]; this prints what was asked. */
#include <stdio.h>

int DisplayReviewController(void)
{
    printf("[review] store review prompt shown\n");
    fflush(stdout);
    return 1;
}
