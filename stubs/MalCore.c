/* Stand-in for the host framework's library (MalCore.dll), built as libMalCore.so: only the
   functions that the plug-in calls. The host's part of every node is its parent node and its
   sample rate; the C# declaration of CMalNode in stubs/MalCore.cs shows the same two fields. */
#include <stddef.h>
#include <stdint.h>
#include <stdlib.h>

#define S_OK 0
#define S_FALSE 1
#define E_POINTER ((int32_t) 0x80004003)
#define E_INVALIDARG ((int32_t) 0x80070057)

typedef struct MalNode {
    struct MalNode *parent;
    double sample_rate;
} MalNode;

static MalNode *construct(MalNode *node)
{
    node->parent = NULL;
    node->sample_rate = 0;
    return node;
}

MalNode *MalSystemConstruct(MalNode *system)
{
    return construct(system);
}

void MalSystemDestruct(MalNode *system)
{
    (void) system;
}

MalNode *MalPacketConstruct(MalNode *packet)
{
    return construct(packet);
}

MalNode *MalNodeGetParent(MalNode *node)
{
    return node->parent;
}

double MalNodeGetSampleRate(MalNode *node)
{
    return node->sample_rate;
}

static int is_space(uint16_t c)
{
    return c == ' ' || c == '\t' || c == '\r' || c == '\n';
}

static int is_name_end(uint16_t c)
{
    return c == 0 || c == '=' || c == '>' || c == '/' || is_space(c);
}

/* Sets the rate from an attribute's value, which must be a number and nothing else. */
static int32_t set_sample_rate(MalNode *node, const uint16_t *value, size_t length)
{
    char text[64];
    char *end;
    double rate;
    size_t i;

    if (length == 0 || length >= sizeof text)
        return E_INVALIDARG;
    for (i = 0; i < length; i++) {
        if (value[i] >= 0x80)
            return E_INVALIDARG;
        text[i] = (char) value[i];
    }
    text[length] = 0;
    rate = strtod(text, &end);
    if (end != text + length)
        return E_INVALIDARG;
    node->sample_rate = rate;
    return S_OK;
}

/* The XML node is the element's text in UTF-16. Reads the SampleRate attribute of its start
   tag: S_OK when it set the rate, S_FALSE when the element has none, E_INVALIDARG when the
   value is not a number or the tag is not well formed, E_POINTER for no element. */
int32_t MalNodeLoadXml(MalNode *node, const uint16_t *xml)
{
    static const char wanted[] = "SampleRate";
    const uint16_t *p = xml;

    if (xml == NULL)
        return E_POINTER;
    while (*p && *p != '<')
        p++;
    if (*p == 0)
        return E_INVALIDARG;
    for (p++; !is_name_end(*p); p++)
        ;
    for (;;) {
        const uint16_t *name, *value;
        size_t length, i;
        uint16_t quote;

        while (is_space(*p))
            p++;
        if (*p == '>' || *p == '/')
            return S_FALSE;
        name = p;
        while (!is_name_end(*p))
            p++;
        length = (size_t) (p - name);
        while (is_space(*p))
            p++;
        if (length == 0 || *p != '=')
            return E_INVALIDARG;
        for (p++; is_space(*p); p++)
            ;
        quote = *p;
        if (quote != '"' && quote != '\'')
            return E_INVALIDARG;
        for (value = ++p; *p && *p != quote; p++)
            ;
        if (*p == 0)
            return E_INVALIDARG;
        for (i = 0; i < length && i < sizeof wanted - 1 && name[i] == (uint16_t) wanted[i]; i++)
            ;
        if (i == length && length == sizeof wanted - 1)
            return set_sample_rate(node, value, (size_t) (p - value));
        p++;
    }
}

/* Ticks per second of the clock that the host times with: the monotonic clock, in nanoseconds. */
double GetTimerFrequency(void)
{
    return 1e9;
}
