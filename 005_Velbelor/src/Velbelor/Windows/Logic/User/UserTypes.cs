/*
 * Byte-backed user tiers, free and premium, numbered from 1.
 */
using System.ComponentModel.DataAnnotations;
using System.Net.NetworkInformation;

namespace Velbelor.Windows.Logic.User
{
    public enum UserTypes:byte
    {
        Free=1,
        Premium=2
    }
}
