/*
 * Holds the query parameters for a history fetch as a proto3 message and converts them to and from
 * the protocol buffer wire format. Values come in through the property setters or through the
 * static Parser, which feeds bytes to InternalMergeFrom one tag at a time. They go out through
 * WriteTo, which routes to InternalWriteTo, and CalculateSize predicts the byte count that writer
 * produces. Fields left at zero, empty string or null are skipped by the writer, the size count,
 * the hash and the merge alike, so those four methods must keep the same conditions. Equality,
 * cloning and merging all walk the same sixteen fields plus any unrecognised fields kept from
 * parsing.
 */
using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;
using Google.Protobuf.WellKnownTypes;
using System;

namespace GrpcServiceCalbetoInventor
{
    /// <summary>
    /// The debugger shows each instance through ToString, so inspecting one prints its JSON
    /// diagnostic form rather than the type name.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("{ToString(),nq}")]
    public sealed class HistoryFetchRequest : IMessage<HistoryFetchRequest>, IBufferMessage
    {
        /// <summary>
        /// Shared by every parse; its factory hands it a fresh empty instance each time, so parsed
        /// messages never share field storage.
        /// </summary>
        private static readonly MessageParser<HistoryFetchRequest> _parser = new MessageParser<HistoryFetchRequest>(() => new HistoryFetchRequest());
        /// <summary>
        /// Stays null until parsing or a merge meets a tag this class does not recognise; those raw
        /// fields are kept so that writing the message again emits them once more.
        /// </summary>
        private UnknownFieldSet _unknownFields;

        [System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static MessageParser<HistoryFetchRequest> Parser { get { return _parser; } }

        [System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static MessageDescriptor Descriptor {
          // Looks the schema up by position in the GreetReflection descriptor's message list, so
          // the index has to line up with where this message sits in that list.
          get { return global::GrpcServiceCalbetoInventor.GreetReflection.Descriptor.MessageTypes[16]; }
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        MessageDescriptor IMessage.Descriptor {
          get { return Descriptor; }
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public HistoryFetchRequest() { }

        [System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public HistoryFetchRequest(HistoryFetchRequest other) : this() {
          // Scalars and strings are assigned directly because strings are immutable; the repeated
          // fields and timestamps get their own copies, so changing the copy leaves the source
          // untouched.
          rowCountToTakeLimit_ = other.rowCountToTakeLimit_;
          rowCountToSkip_ = other.rowCountToSkip_;
          idWhitelist_ = other.idWhitelist_.Clone();
          idMin_ = other.idMin_;
          idMax_ = other.idMax_;
          idSortOrder_ = other.idSortOrder_;
          // A null timestamp stays null, which keeps the copy's absent state the same as the
          // source's.
          createdAtMin_ = other.createdAtMin_ != null ? other.createdAtMin_.Clone() : null;
          createdAtMax_ = other.createdAtMax_ != null ? other.createdAtMax_.Clone() : null;
          createAtSortOrder_ = other.createAtSortOrder_;
          documentNameExact_ = other.documentNameExact_;
          documentNamePartial_ = other.documentNamePartial_;
          documentNameSortOrder_ = other.documentNameSortOrder_;
          sortFieldName_ = other.sortFieldName_;
          sortFieldDirection_ = other.sortFieldDirection_;
          filterUserNamePartial_ = other.filterUserNamePartial_;
          filterActions_ = other.filterActions_.Clone();
          // Unknown fields are copied too, so a clone serialises to the same bytes as the
          // original.
          _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public HistoryFetchRequest Clone() {
          // Produces a deep copy by way of the copy constructor above.
          return new HistoryFetchRequest(this);
        }

        /// <summary>Field number for the "RowCountToTakeLimit" field.</summary>
        public const int RowCountToTakeLimitFieldNumber = 1;
        /// <summary>
        /// A proto3 int has no presence flag, so 0 means both unset and zero, and a zero value is
        /// never written to the wire.
        /// </summary>
        private int rowCountToTakeLimit_;
        [System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int RowCountToTakeLimit {
          get { return rowCountToTakeLimit_; }
          set {
            rowCountToTakeLimit_ = value;
          }
        }

        /// <summary>Field number for the "RowCountToSkip" field.</summary>
        public const int RowCountToSkipFieldNumber = 2;
        private int rowCountToSkip_;
        [System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int RowCountToSkip {
          get { return rowCountToSkip_; }
          set {
            rowCountToSkip_ = value;
          }
        }

        /// <summary>Field number for the "IdWhitelist" field.</summary>
        public const int IdWhitelistFieldNumber = 3;
        /// <summary>
        /// Tag 26 is field 3 with the length-delimited wire type, so the writer emits the whole
        /// list as one packed block; the parser still accepts the unpacked tag 24.
        /// </summary>
        private static readonly FieldCodec<ulong> _repeated_idWhitelist_codec
            = FieldCodec.ForUInt64(26);
        /// <summary>
        /// Readonly and exposed without a setter: callers edit the list in place and it is never
        /// null, so equality, hashing and merging need no null checks for it.
        /// </summary>
        private readonly RepeatedField<ulong> idWhitelist_ = new RepeatedField<ulong>();
        [System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public RepeatedField<ulong> IdWhitelist {
          get { return idWhitelist_; }
        }

        /// <summary>Field number for the "IdMin" field.</summary>
        public const int IdMinFieldNumber = 4;
        /// <summary>
        /// Signed 64-bit value written as a plain varint, so a negative value takes ten bytes on
        /// the wire.
        /// </summary>
        private long idMin_;
        [System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public long IdMin {
          get { return idMin_; }
          set {
            idMin_ = value;
          }
        }

        /// <summary>Field number for the "IdMax" field.</summary>
        public const int IdMaxFieldNumber = 5;
        private long idMax_;
        [System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public long IdMax {
          get { return idMax_; }
          set {
            idMax_ = value;
          }
        }

        /// <summary>Field number for the "IdSortOrder" field.</summary>
        public const int IdSortOrderFieldNumber = 6;
        /// <summary>
        /// Strings start empty rather than null, which lets the rest of the class test Length
        /// without null checks.
        /// </summary>
        private string idSortOrder_ = "";
        [System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public string IdSortOrder {
          get { return idSortOrder_; }
          set {
            // Rejecting null here keeps the empty-not-null rule; assigning null throws instead of
            // being stored.
            idSortOrder_ = ProtoPreconditions.CheckNotNull(value, "value");
          }
        }

        /// <summary>Field number for the "CreatedAtMin" field.</summary>
        public const int CreatedAtMinFieldNumber = 7;
        /// <summary>
        /// Message-typed fields do have presence: null means absent and is the only state in which
        /// the field is left out of the output.
        /// </summary>
        private Timestamp createdAtMin_;
        [System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public Timestamp CreatedAtMin {
          get { return createdAtMin_; }
          set {
            // Unlike the string setters, null is accepted here and simply clears the field.
            createdAtMin_ = value;
          }
        }

        /// <summary>Field number for the "CreatedAtMax" field.</summary>
        public const int CreatedAtMaxFieldNumber = 8;
        private Timestamp createdAtMax_;
        [System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public Timestamp CreatedAtMax {
          get { return createdAtMax_; }
          set {
            createdAtMax_ = value;
          }
        }

        /// <summary>Field number for the "CreateAtSortOrder" field.</summary>
        public const int CreateAtSortOrderFieldNumber = 9;
        private string createAtSortOrder_ = "";
        [System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public string CreateAtSortOrder {
          get { return createAtSortOrder_; }
          set {
            createAtSortOrder_ = ProtoPreconditions.CheckNotNull(value, "value");
          }
        }

        /// <summary>Field number for the "DocumentNameExact" field.</summary>
        public const int DocumentNameExactFieldNumber = 10;
        private string documentNameExact_ = "";
        [System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public string DocumentNameExact {
          get { return documentNameExact_; }
          set {
            documentNameExact_ = ProtoPreconditions.CheckNotNull(value, "value");
          }
        }

        /// <summary>Field number for the "DocumentNamePartial" field.</summary>
        public const int DocumentNamePartialFieldNumber = 11;
        private string documentNamePartial_ = "";
        [System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public string DocumentNamePartial {
          get { return documentNamePartial_; }
          set {
            documentNamePartial_ = ProtoPreconditions.CheckNotNull(value, "value");
          }
        }

        /// <summary>Field number for the "DocumentNameSortOrder" field.</summary>
        public const int DocumentNameSortOrderFieldNumber = 12;
        private string documentNameSortOrder_ = "";
        [System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public string DocumentNameSortOrder {
          get { return documentNameSortOrder_; }
          set {
            documentNameSortOrder_ = ProtoPreconditions.CheckNotNull(value, "value");
          }
        }

        /// <summary>Field number for the "SortFieldName" field.</summary>
        public const int SortFieldNameFieldNumber = 13;
        private string sortFieldName_ = "";
        [System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public string SortFieldName {
          get { return sortFieldName_; }
          set {
            sortFieldName_ = ProtoPreconditions.CheckNotNull(value, "value");
          }
        }

        /// <summary>Field number for the "SortFieldDirection" field.</summary>
        public const int SortFieldDirectionFieldNumber = 14;
        private string sortFieldDirection_ = "";
        [System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public string SortFieldDirection {
          get { return sortFieldDirection_; }
          set {
            sortFieldDirection_ = ProtoPreconditions.CheckNotNull(value, "value");
          }
        }

        /// <summary>Field number for the "FilterUserNamePartial" field.</summary>
        public const int FilterUserNamePartialFieldNumber = 15;
        private string filterUserNamePartial_ = "";
        [System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public string FilterUserNamePartial {
          get { return filterUserNamePartial_; }
          set {
            filterUserNamePartial_ = ProtoPreconditions.CheckNotNull(value, "value");
          }
        }

        /// <summary>Field number for the "FilterActions" field.</summary>
        public const int FilterActionsFieldNumber = 16;
        /// <summary>
        /// Tag 130 is field 16 with the length-delimited wire type; field numbers above 15 need a
        /// two-byte tag, which is why the parser handles this field in its own branch.
        /// </summary>
        private static readonly FieldCodec<global::GrpcServiceCalbetoInventor.FilterAction> _repeated_filterActions_codec
            = FieldCodec.ForMessage(130, global::GrpcServiceCalbetoInventor.FilterAction.Parser);
        /// <summary>
        /// Each element is encoded as its own tagged entry and read back with FilterAction.Parser.
        /// </summary>
        private readonly RepeatedField<global::GrpcServiceCalbetoInventor.FilterAction> filterActions_ = new RepeatedField<global::GrpcServiceCalbetoInventor.FilterAction>();
        [System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public RepeatedField<global::GrpcServiceCalbetoInventor.FilterAction> FilterActions {
          get { return filterActions_; }
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other) {
          // Any object that is not a HistoryFetchRequest, null included, becomes null here and so
          // compares unequal.
          return Equals(other as HistoryFetchRequest);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(HistoryFetchRequest other) {
          // Null is never equal, and the same reference is equal without any field being checked.
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          // Compares values in field-number order, and the first difference ends the check.
          if (RowCountToTakeLimit != other.RowCountToTakeLimit) return false;
          if (RowCountToSkip != other.RowCountToSkip) return false;
          // Repeated fields compare element by element in order, so [1, 2] and [2, 1] are unequal.
          if(!idWhitelist_.Equals(other.idWhitelist_)) return false;
          if (IdMin != other.IdMin) return false;
          if (IdMax != other.IdMax) return false;
          if (IdSortOrder != other.IdSortOrder) return false;
          // object.Equals treats two null timestamps as equal and a null one against a set one as
          // unequal.
          if (!object.Equals(CreatedAtMin, other.CreatedAtMin)) return false;
          if (!object.Equals(CreatedAtMax, other.CreatedAtMax)) return false;
          if (CreateAtSortOrder != other.CreateAtSortOrder) return false;
          if (DocumentNameExact != other.DocumentNameExact) return false;
          if (DocumentNamePartial != other.DocumentNamePartial) return false;
          if (DocumentNameSortOrder != other.DocumentNameSortOrder) return false;
          if (SortFieldName != other.SortFieldName) return false;
          if (SortFieldDirection != other.SortFieldDirection) return false;
          if (FilterUserNamePartial != other.FilterUserNamePartial) return false;
          if(!filterActions_.Equals(other.filterActions_)) return false;
          // Unrecognised fields take part as well, so two messages with the same known fields can
          // still differ when one was parsed from bytes carrying extra tags.
          return Equals(_unknownFields, other._unknownFields);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode() {
          // Starts from 1 and XORs in only fields that differ from their defaults, matching
          // Equals, so two messages that Equals judges equal get the same hash; XOR also makes the
          // order of the steps irrelevant.
          int hash = 1;
          if (RowCountToTakeLimit != 0) hash ^= RowCountToTakeLimit.GetHashCode();
          if (RowCountToSkip != 0) hash ^= RowCountToSkip.GetHashCode();
          // The lists are always mixed in, even when empty, since they are never null.
          hash ^= idWhitelist_.GetHashCode();
          if (IdMin != 0L) hash ^= IdMin.GetHashCode();
          if (IdMax != 0L) hash ^= IdMax.GetHashCode();
          if (IdSortOrder.Length != 0) hash ^= IdSortOrder.GetHashCode();
          // Presence is judged by the reference, so a set timestamp is hashed even when its
          // seconds and nanos are zero.
          if (createdAtMin_ != null) hash ^= CreatedAtMin.GetHashCode();
          if (createdAtMax_ != null) hash ^= CreatedAtMax.GetHashCode();
          if (CreateAtSortOrder.Length != 0) hash ^= CreateAtSortOrder.GetHashCode();
          if (DocumentNameExact.Length != 0) hash ^= DocumentNameExact.GetHashCode();
          if (DocumentNamePartial.Length != 0) hash ^= DocumentNamePartial.GetHashCode();
          if (DocumentNameSortOrder.Length != 0) hash ^= DocumentNameSortOrder.GetHashCode();
          if (SortFieldName.Length != 0) hash ^= SortFieldName.GetHashCode();
          if (SortFieldDirection.Length != 0) hash ^= SortFieldDirection.GetHashCode();
          if (FilterUserNamePartial.Length != 0) hash ^= FilterUserNamePartial.GetHashCode();
          hash ^= filterActions_.GetHashCode();
          if (_unknownFields != null) {
            hash ^= _unknownFields.GetHashCode();
          }
          return hash;
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override string ToString() {
          // Renders the message as JSON for diagnostics, and the same string feeds the debugger
          // display.
          return JsonFormatter.ToDiagnosticString(this);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void WriteTo(CodedOutputStream output) {
          // Hands the stream to the buffer-based writer, which calls InternalWriteTo below.
          output.WriteRawMessage(this);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void IBufferMessage.InternalWriteTo(ref WriteContext output) {
          // Fields are written in ascending field-number order, each as a one-byte tag followed by
          // its value; tag 8 is field 1 as a varint. A value of 0 writes nothing, so a reader of
          // the bytes sees 0 either way.
          if (RowCountToTakeLimit != 0) {
            output.WriteRawTag(8);
            output.WriteInt32(RowCountToTakeLimit);
          }
          if (RowCountToSkip != 0) {
            output.WriteRawTag(16);
            output.WriteInt32(RowCountToSkip);
          }
          // The codec writes nothing for an empty list and otherwise one packed block under tag
          // 26.
          idWhitelist_.WriteTo(ref output, _repeated_idWhitelist_codec);
          if (IdMin != 0L) {
            output.WriteRawTag(32);
            output.WriteInt64(IdMin);
          }
          if (IdMax != 0L) {
            output.WriteRawTag(40);
            output.WriteInt64(IdMax);
          }
          if (IdSortOrder.Length != 0) {
            output.WriteRawTag(50);
            output.WriteString(IdSortOrder);
          }
          // Timestamps are written as nested length-prefixed messages whenever the reference is
          // set, whatever values they hold.
          if (createdAtMin_ != null) {
            output.WriteRawTag(58);
            output.WriteMessage(CreatedAtMin);
          }
          if (createdAtMax_ != null) {
            output.WriteRawTag(66);
            output.WriteMessage(CreatedAtMax);
          }
          if (CreateAtSortOrder.Length != 0) {
            output.WriteRawTag(74);
            output.WriteString(CreateAtSortOrder);
          }
          if (DocumentNameExact.Length != 0) {
            output.WriteRawTag(82);
            output.WriteString(DocumentNameExact);
          }
          if (DocumentNamePartial.Length != 0) {
            output.WriteRawTag(90);
            output.WriteString(DocumentNamePartial);
          }
          if (DocumentNameSortOrder.Length != 0) {
            output.WriteRawTag(98);
            output.WriteString(DocumentNameSortOrder);
          }
          if (SortFieldName.Length != 0) {
            output.WriteRawTag(106);
            output.WriteString(SortFieldName);
          }
          if (SortFieldDirection.Length != 0) {
            output.WriteRawTag(114);
            output.WriteString(SortFieldDirection);
          }
          if (FilterUserNamePartial.Length != 0) {
            output.WriteRawTag(122);
            output.WriteString(FilterUserNamePartial);
          }
          // FilterAction entries come last among the known fields, each under the two-byte tag
          // 130.
          filterActions_.WriteTo(ref output, _repeated_filterActions_codec);
          // Unrecognised fields kept from parsing go after the known ones, so a parse-and-write
          // round trip preserves them.
          if (_unknownFields != null) {
            _unknownFields.WriteTo(ref output);
          }
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize() {
          // Must skip and count exactly the same fields as InternalWriteTo, since the result has
          // to equal the number of bytes that writer produces.
          int size = 0;
          if (RowCountToTakeLimit != 0) {
            // The 1 is the tag byte for fields 1 to 15. For example, 100 encodes as one varint
            // byte, giving 2; 300 needs two bytes, giving 3; a negative value is sign-extended to
            // ten bytes, giving 11.
            size += 1 + CodedOutputStream.ComputeInt32Size(RowCountToTakeLimit);
          }
          if (RowCountToSkip != 0) {
            size += 1 + CodedOutputStream.ComputeInt32Size(RowCountToSkip);
          }
          // The codec's count includes the tag and length prefix of the packed block, or is 0 for
          // an empty list.
          size += idWhitelist_.CalculateSize(_repeated_idWhitelist_codec);
          if (IdMin != 0L) {
            size += 1 + CodedOutputStream.ComputeInt64Size(IdMin);
          }
          if (IdMax != 0L) {
            size += 1 + CodedOutputStream.ComputeInt64Size(IdMax);
          }
          if (IdSortOrder.Length != 0) {
            size += 1 + CodedOutputStream.ComputeStringSize(IdSortOrder);
          }
          if (createdAtMin_ != null) {
            // ComputeMessageSize counts the nested message's length prefix as well as its body.
            size += 1 + CodedOutputStream.ComputeMessageSize(CreatedAtMin);
          }
          if (createdAtMax_ != null) {
            size += 1 + CodedOutputStream.ComputeMessageSize(CreatedAtMax);
          }
          if (CreateAtSortOrder.Length != 0) {
            size += 1 + CodedOutputStream.ComputeStringSize(CreateAtSortOrder);
          }
          if (DocumentNameExact.Length != 0) {
            size += 1 + CodedOutputStream.ComputeStringSize(DocumentNameExact);
          }
          if (DocumentNamePartial.Length != 0) {
            size += 1 + CodedOutputStream.ComputeStringSize(DocumentNamePartial);
          }
          if (DocumentNameSortOrder.Length != 0) {
            size += 1 + CodedOutputStream.ComputeStringSize(DocumentNameSortOrder);
          }
          if (SortFieldName.Length != 0) {
            size += 1 + CodedOutputStream.ComputeStringSize(SortFieldName);
          }
          if (SortFieldDirection.Length != 0) {
            size += 1 + CodedOutputStream.ComputeStringSize(SortFieldDirection);
          }
          if (FilterUserNamePartial.Length != 0) {
            size += 1 + CodedOutputStream.ComputeStringSize(FilterUserNamePartial);
          }
          // Counts the two-byte tag plus the length prefix and body of each FilterAction.
          size += filterActions_.CalculateSize(_repeated_filterActions_codec);
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(HistoryFetchRequest other) {
          // Merging null does nothing rather than throwing.
          if (other == null) {
            return;
          }
          // Only non-default values overwrite, so a merge cannot reset a field: with
          // RowCountToSkip 5 here and 0 in other, the result keeps 5.
          if (other.RowCountToTakeLimit != 0) {
            RowCountToTakeLimit = other.RowCountToTakeLimit;
          }
          if (other.RowCountToSkip != 0) {
            RowCountToSkip = other.RowCountToSkip;
          }
          // Repeated fields are appended, not replaced: [1, 2] merged with [2, 3] gives [1, 2, 2,
          // 3], with duplicates kept.
          idWhitelist_.Add(other.idWhitelist_);
          if (other.IdMin != 0L) {
            IdMin = other.IdMin;
          }
          if (other.IdMax != 0L) {
            IdMax = other.IdMax;
          }
          if (other.IdSortOrder.Length != 0) {
            IdSortOrder = other.IdSortOrder;
          }
          // A set timestamp in other is merged into this one, and an empty one is created first if
          // this side has none, so this side keeps its own instance rather than taking other's.
          if (other.createdAtMin_ != null) {
            if (createdAtMin_ == null) {
              CreatedAtMin = new Timestamp();
            }
            // Timestamp merging follows the same non-default rule, so 10 s 5 ns merged with 20 s 0
            // ns becomes 20 s 5 ns rather than a straight copy.
            CreatedAtMin.MergeFrom(other.CreatedAtMin);
          }
          if (other.createdAtMax_ != null) {
            if (createdAtMax_ == null) {
              CreatedAtMax = new Timestamp();
            }
            CreatedAtMax.MergeFrom(other.CreatedAtMax);
          }
          if (other.CreateAtSortOrder.Length != 0) {
            CreateAtSortOrder = other.CreateAtSortOrder;
          }
          if (other.DocumentNameExact.Length != 0) {
            DocumentNameExact = other.DocumentNameExact;
          }
          if (other.DocumentNamePartial.Length != 0) {
            DocumentNamePartial = other.DocumentNamePartial;
          }
          if (other.DocumentNameSortOrder.Length != 0) {
            DocumentNameSortOrder = other.DocumentNameSortOrder;
          }
          if (other.SortFieldName.Length != 0) {
            SortFieldName = other.SortFieldName;
          }
          if (other.SortFieldDirection.Length != 0) {
            SortFieldDirection = other.SortFieldDirection;
          }
          if (other.FilterUserNamePartial.Length != 0) {
            FilterUserNamePartial = other.FilterUserNamePartial;
          }
          // FilterAction entries from other are appended after the existing ones.
          filterActions_.Add(other.filterActions_);
          // Unknown fields from other are merged into this message's set.
          _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(CodedInputStream input) {
          // Delegates to the buffer-based reader, which calls InternalMergeFrom; reading into an
          // existing instance merges into it rather than clearing it first.
          input.ReadRawMessage(this);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void IBufferMessage.InternalMergeFrom(ref ParseContext input) {
          uint tag;
          // ReadTag returns 0 at the end of the input, which ends the loop; each tag is the field
          // number shifted left three bits plus the wire type, so 16 is field 2 as a varint.
          while ((tag = input.ReadTag()) != 0)
          {
            // Tags of 8159 or more never reach either switch and go straight to the unknown
            // fields.
            if(tag < 8159) {
              // Tags below 130 cover the fields whose tag fits in one byte.
              if(tag < 130) {
                switch(tag) {
                  default:
                    // An unrecognised tag is stored rather than dropped, so it survives
                    // serialisation.
                    _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                    break;
                  case 8: {
                    // A scalar that appears more than once in the input keeps the last value read.
                    RowCountToTakeLimit = input.ReadInt32();
                    break;
                  }
                  case 16: {
                    RowCountToSkip = input.ReadInt32();
                    break;
                  }
                  // Both encodings of field 3 are accepted, 26 for a packed block and 24 for a
                  // single unpacked value, and either way the entries are appended.
                  case 26:
                  case 24: {
                    idWhitelist_.AddEntriesFrom(ref input, _repeated_idWhitelist_codec);
                    break;
                  }
                  case 32: {
                    IdMin = input.ReadInt64();
                    break;
                  }
                  case 40: {
                    IdMax = input.ReadInt64();
                    break;
                  }
                  case 50: {
                    IdSortOrder = input.ReadString();
                    break;
                  }
                  case 58: {
                    // A repeated occurrence of field 7 merges into the timestamp already read
                    // instead of replacing it.
                    if (createdAtMin_ == null) {
                      CreatedAtMin = new Timestamp();
                    }
                    input.ReadMessage(CreatedAtMin);
                    break;
                  }
                  case 66: {
                    if (createdAtMax_ == null) {
                      CreatedAtMax = new Timestamp();
                    }
                    input.ReadMessage(CreatedAtMax);
                    break;
                  }
                  case 74: {
                    CreateAtSortOrder = input.ReadString();
                    break;
                  }
                  case 82: {
                    DocumentNameExact = input.ReadString();
                    break;
                  }
                  case 90: {
                    DocumentNamePartial = input.ReadString();
                    break;
                  }
                  case 98: {
                    DocumentNameSortOrder = input.ReadString();
                    break;
                  }
                  case 106: {
                    SortFieldName = input.ReadString();
                    break;
                  }
                  case 114: {
                    SortFieldDirection = input.ReadString();
                    break;
                  }
                  case 122: {
                    FilterUserNamePartial = input.ReadString();
                    break;
                  }
                }
              } else {
                // Covers tags from 130 up to but not including 8159, where field 16 is the only
                // field recognised.
                switch(tag) {
                  default: {
                    _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                    break;
                  }
                  // Each occurrence of tag 130 appends one FilterAction parsed with
                  // FilterAction.Parser.
                  case 130: {
                    filterActions_.AddEntriesFrom(ref input, _repeated_filterActions_codec);
                    break;
                  }
                }
              }
            } else {
              _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            }
          }
        }
    }
}
