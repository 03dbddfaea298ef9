/*
 * Builds a two-way map between message types and their ushort opcodes by scanning the types that
 * EventSystem.GetTypes returns for MessageAttribute; the awake system runs this scan once when the
 * component is created. Session reads both maps, so they must be filled before any message is sent
 * or received.
 */
using System;
using System.Collections.Generic;
using ETModel;

namespace ETHotfix
{
    [ObjectSystem]
    public class OpcodeTypeComponentAwakeSystem : AwakeSystem<OpcodeTypeComponent>
    {
        public override void Awake(OpcodeTypeComponent self)
        {
            self.Load();
        }
    }

    /// <summary>
    /// Maps each [Message] class of this assembly to its opcode and back.
    /// </summary>
    public class OpcodeTypeComponent : Component
    {
        private readonly Dictionary<ushort, Type> opcodeTypes = new Dictionary<ushort, Type>();
        private readonly Dictionary<Type, ushort> typeOpcodes = new Dictionary<Type, ushort>();

        public void Load()
        {
            // Clearing both maps lets a repeated Load rebuild them rather than keep stale entries.
            this.opcodeTypes.Clear();
            this.typeOpcodes.Clear();
            foreach (Type type in EventSystem.GetTypes())
            {
                // Inherit is false, so a subclass gets an opcode only from its own attribute.
                object[] attributes = type.GetCustomAttributes(typeof(MessageAttribute), false);
                if (attributes.Length == 0)
                {
                    continue;
                }
                ushort opcode = ((MessageAttribute)attributes[0]).Opcode;
                // When two types share an opcode, the later one wins here but both stay in
                // typeOpcodes. For example, with A and B both on 101, GetType(101) gives B while
                // GetOpcode(A) still gives 101.
                this.opcodeTypes[opcode] = type;
                this.typeOpcodes[type] = opcode;
            }
        }

        /// <summary>
        /// Throws for a type without [Message].
        /// </summary>
        public ushort GetOpcode(Type type)
        {
            if (!this.typeOpcodes.TryGetValue(type, out ushort opcode))
            {
                throw new Exception($"no opcode for {type.Name}");
            }
            return opcode;
        }

        /// <summary>
        /// Null for an unknown opcode.
        /// </summary>
        public Type GetType(ushort opcode)
        {
            this.opcodeTypes.TryGetValue(opcode, out Type type);
            return type;
        }
    }
}
