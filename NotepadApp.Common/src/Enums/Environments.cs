/*
 * Distinguishes development from production settings, numbered from zero.
 */
namespace NotepadApp.Common.Enums;

public enum Environments
{
    Development,
    Production
}
