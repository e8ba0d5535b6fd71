namespace ObvoNo.Map4Connect.Interface.ValueObject.Rule.Parent
{
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;

    using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Child.Global;
    using ObvoNo.Map4Connect.Interface.ValueObject.GeneralObjects.Parent;
    using ObvoNo.Map4Connect.Interface.ValueObject.Rule.Child;

    /// <summary>
    /// The function member.
    /// </summary>
    public abstract class FunctionMember
    {
        #region Constants

        /// <summary>
        /// The m ap 4 connect owner name.
        /// </summary>
        protected const string Map4ConnectOwnerName = "ObvoNo - Map4Connect";

        #endregion

        #region Static Fields

        /// <summary>
        /// The type.
        /// </summary>
        public static readonly Type Type = typeof(FunctionMember);

        #endregion

        #region Fields

        /// <summary>
        /// The log.
        /// </summary>
        public Logger.Service.LogFactory Log;

        /// <summary>
        /// The signature functions.
        /// </summary>
        private List<SignatureFunction> _signatureFunctions;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        ///   Initializes a new instance of the <see cref = "FunctionMember" /> class.
        /// </summary>
        protected FunctionMember()
        {
            // The list is created here and AddNewSignature recreates it if it is null, so a
            // derived class can register signatures at any time.
            this._signatureFunctions = new List<SignatureFunction>();
        }

        #endregion

        #region Public Properties

        /// <summary>
        ///   Gets Category.
        /// </summary>
        public abstract string Category { get; }

        /// <summary>
        ///   Gets Name.
        /// </summary>
        public abstract string Name { get; }

        /// <summary>
        ///   Gets OwnerName.
        /// </summary>
        public abstract string OwnerName { get; }

        #endregion

        #region Public Methods

        /// <summary>
        /// The make signature.
        /// </summary>
        public abstract void MakeSignature();

        /// <summary>
        /// The execute.
        /// </summary>
        /// <param name="pars">
        /// The pars.
        /// </param>
        /// <returns>
        /// </returns>
        public abstract object Execute(object[] pars);

        /// <summary>
        /// Method Dispose
        /// </summary>
        public abstract void Dispose();

        #endregion

        #region Methods

        /// <summary>
        /// The add new signature.
        /// </summary>
        /// <param name="signatureFunction">
        /// The signature function.
        /// </param>
        protected void AddNewSignature(SignatureFunction signatureFunction)
        {
            // This guards against a derived class or other code having set the list to null after
            // construction.
            if (this._signatureFunctions == null)
            {
                this._signatureFunctions = new List<SignatureFunction>();
            }

            this._signatureFunctions.Add(signatureFunction);
        }

        /// <summary>
        /// The get signature functions.
        /// </summary>
        /// <returns>
        /// List of SignatureFunction items.
        /// </returns>
        public List<SignatureFunction> GetSignatureFunctions()
        {
            // The live internal list is returned, not a copy, so anything the caller changes
            // affects this function's signatures.
            return this._signatureFunctions;
        }

        #endregion
    }
}
