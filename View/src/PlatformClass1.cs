/*
 * Declares an empty public class with no members.
 */
using Microsoft.Maui;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Handlers;

namespace View;

public class PlatformClass1
{
}
