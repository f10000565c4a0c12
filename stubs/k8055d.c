/* Stand-in for the K8055 board's library (k8055d.dll), built as libk8055d.so: no board is on
   these machines. Cards 0 to 3 answer, each with counters 1 and 2; the stand-in keeps what each
   was told and prints every call as one line on standard error. */
#include <stdio.h>

static int current_card = -1;
static int debounce_time[4][2];
static int counter_value[4][2];

int SetCurrentDevice(int card_address)
{
    int answer = card_address >= 0 && card_address <= 3 ? card_address : -1;

    if (answer >= 0)
        current_card = answer;
    fprintf(stderr, "k8055d: SetCurrentDevice(%d) = %d\n", card_address, answer);
    return answer;
}

static int counter_valid(int counter)
{
    return current_card >= 0 && (counter == 1 || counter == 2);
}

void SetCounterDebounceTime(int counter, int time)
{
    if (counter_valid(counter))
        debounce_time[current_card][counter - 1] = time;
    fprintf(stderr, "k8055d: card %d: SetCounterDebounceTime(%d, %d)%s\n", current_card, counter, time,
            counter_valid(counter) ? "" : ": no such counter");
}

void ResetCounter(int counter)
{
    if (counter_valid(counter))
        counter_value[current_card][counter - 1] = 0;
    fprintf(stderr, "k8055d: card %d: ResetCounter(%d)%s\n", current_card, counter,
            counter_valid(counter) ? "" : ": no such counter");
}
