// Stand-in: the declarations of the Windows types that the plug-in's bindings name (MSXML's
// IXMLDOMNode, OLE's VARIANT, the Win32 handle, timer, lock and exception records). None of them
// is on these machines; the plug-in only passes pointers to them on.

/// <summary>
/// An XML element. The host framework's stand-in reads it as the element's text in UTF-16.
/// </summary>
internal struct IXMLDOMNode
{
}

internal struct tagVARIANT
{
}

internal struct HINSTANCE__
{
}

internal struct timecaps_tag
{
}

internal struct _RTL_CRITICAL_SECTION
{
}

internal struct _EXCEPTION_POINTERS
{
}
