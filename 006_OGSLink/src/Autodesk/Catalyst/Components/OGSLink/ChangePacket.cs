/*
 * Keeps a bit set of change types and an integer priority on each of three change packet classes,
 * ChangePacket, AddAgentChange and UpdateAgentChange, through identical members. Each class
 * answers an IChangePacket interface query with itself and passes any other interface ID to its
 * base class. Flags change only by OR-ing in or masking out one change type at a time, so calls
 * can come in any order.
 */
using System;

using OGS;
using OGS.Graphics;
using OGS.Objects;

namespace Autodesk.Catalyst.Components.OGSLink
{
    partial class ChangePacket
    {
        /// <summary>
        /// Bit set of ECatChangeType values; each bit stands for one type and is independent of the
        /// others.
        /// </summary>
        internal int Flags;
        /// <summary>
        /// Stored exactly as given, with no range check or ordering rule enforced here.
        /// </summary>
        internal int Priority;

        /// <summary>
        /// Returns this object for the IChangePacket ID and defers every other ID to the base
        /// implementation.
        /// </summary>
        internal override object QueryInterface(UString interfaceID)
        {
            if (interfaceID == IChangePacket.InterfaceId)
            {
                return this;
            }

            return base.QueryInterface(interfaceID);
        }

        internal void _add_flags(IChangePacket.ECatChangeType type)
        {
            // OR is idempotent: adding a type that is already present leaves Flags unchanged.
            Flags |= (int)type;
        }

        internal void _remove_flags(IChangePacket.ECatChangeType type)
        {
            // Clears only that type's bits, e.g. with Flags 5 and a type whose value is 4, Flags
            // becomes 1; removing an absent type changes nothing.
            Flags &= ~(int)type;
        }

        internal uint _get_flags()
        {
            // Reinterprets the int bits as unsigned, so a set top bit comes back as a large
            // positive value rather than a negative one.
            return (uint)Flags;
        }

        internal void _set_priority(int priority)
        {
            Priority = priority;
        }

        internal int _get_priority()
        {
            return Priority;
        }
    }

    partial class AddAgentChange
    {
        /// <summary>
        /// Same flag and priority handling as ChangePacket.
        /// </summary>
        internal int Flags;
        internal int Priority;

        internal override object QueryInterface(UString interfaceID)
        {
            if (interfaceID == IChangePacket.InterfaceId)
            {
                return this;
            }

            return base.QueryInterface(interfaceID);
        }

        internal void _add_flags(IChangePacket.ECatChangeType type)
        {
            Flags |= (int)type;
        }

        internal void _remove_flags(IChangePacket.ECatChangeType type)
        {
            Flags &= ~(int)type;
        }

        internal uint _get_flags()
        {
            return (uint)Flags;
        }

        internal void _set_priority(int priority)
        {
            Priority = priority;
        }

        internal int _get_priority()
        {
            return Priority;
        }
    }

    partial class UpdateAgentChange
    {
        /// <summary>
        /// Same flag and priority handling as ChangePacket; GridRenderNode creates this packet type
        /// for its changes.
        /// </summary>
        internal int Flags;
        internal int Priority;

        internal override object QueryInterface(UString interfaceID)
        {
            if (interfaceID == IChangePacket.InterfaceId)
            {
                return this;
            }

            return base.QueryInterface(interfaceID);
        }

        internal void _add_flags(IChangePacket.ECatChangeType type)
        {
            Flags |= (int)type;
        }

        internal void _remove_flags(IChangePacket.ECatChangeType type)
        {
            Flags &= ~(int)type;
        }

        internal uint _get_flags()
        {
            return (uint)Flags;
        }

        internal void _set_priority(int priority)
        {
            Priority = priority;
        }

        internal int _get_priority()
        {
            return Priority;
        }
    }
}
