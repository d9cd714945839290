/*
 * Stand-in for user32.dll's SendMessage, built off Windows only, as libuser32.so beside
 * prinezo.dll. It answers the two rich-edit messages that RichTextBoxPrintHelper sends as
 * Windows' control would in count, but renders and formats nothing.
 */
#include <stddef.h>

#define EM_FORMATRANGE 0x439
#define EM_SETCHARFORMAT 0x444

/* One character cell of the layout grid, in twips */
#define CELL_WIDTH 120
#define CELL_HEIGHT 240

/* Size of Windows' ANSI CHARFORMAT block */
#define CHARFORMAT_SIZE 60

typedef struct
{
    int left;
    int top;
    int right;
    int bottom;
} RECT;

typedef struct
{
    void *hdc;
    void *hdcTarget;
    RECT rc;
    RECT rcPage;
    int cpMin;
    int cpMax;
} FORMATRANGE;

int SendMessage(void *hWnd, int msg, int wParam, void *lParam)
{
    if (msg == EM_FORMATRANGE)
    {
        FORMATRANGE *fr = (FORMATRANGE *)lParam;
        long columns, rows, next;

        /* A null block only clears the cache */
        if (fr == NULL)
            return 0;
        columns = (fr->rc.right - fr->rc.left) / CELL_WIDTH;
        rows = (fr->rc.bottom - fr->rc.top) / CELL_HEIGHT;
        if (columns < 0 || rows < 0)
            return fr->cpMin;
        next = fr->cpMin + columns * rows;
        return next < fr->cpMax ? (int)next : fr->cpMax;
    }
    if (msg == EM_SETCHARFORMAT)
    {
        return *(int *)lParam == CHARFORMAT_SIZE ? 1 : 0;
    }
    return 0;
}
