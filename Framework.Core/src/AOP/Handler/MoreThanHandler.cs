using System;
using Microsoft.Practices.Unity.InterceptionExtension;

namespace Framework.Core.AOP.Handler
{
    public class MoreThanHandler : ICallHandler
    {
        #region Properties
        /// <summary>
        /// 要检查的参数名
        /// </summary>
        public string ParameterName
        {
            get;
            set;
        }

        /// <summary>
        /// 必须大于某个整数
        /// </summary>
        public int MoreThanNumber
        {
            get;
            set;
        }

        /// <summary>
        /// 操作器的执行顺序
        /// </summary>
        public int Order
        {
            get;
            set;
        }

        #endregion

        #region Constructor
        /// <summary>
        /// 构造校验操作器
        /// </summary>
        /// <param name="parameterName">检查的参数的参数</param>
        /// <param name="moreThanNumber">要大于的目标值</param>
        public MoreThanHandler(string parameterName,int moreThanNumber,int order)
        {
            this.ParameterName = parameterName;
            this.MoreThanNumber = moreThanNumber;
            this.Order = order;
        }
       
        #endregion

        #region ICallHandler 成员
        /// <summary>
        /// 正式执行检查
        /// </summary>
        /// <param name="input"></param>
        /// <param name="getNext"></param>
        /// <returns></returns>
        public IMethodReturn Invoke(IMethodInvocation input, GetNextHandlerDelegate getNext)
        {
            // The named argument is read with int.Parse on its text, so a non-integer value throws
            // FormatException out of the handler. A value equal to MoreThanNumber is rejected; for
            // example, 5 fails when MoreThanNumber is 5.
            for (int i = 0; i < input.Inputs.Count; i++)
            {
                // 校验参数为null的情况下
                object inputValue = input.Inputs[i];
                var checkingParameter = input.Inputs.GetParameterInfo(i);
                // A null argument is rejected only when ParameterName is null. With a name set,
                // null arguments pass through unchecked.
                if (inputValue == null)
                {
                    if (this.ParameterName == null)
                    {
                        // 参数为空
                        var exception = new ArgumentNullException(checkingParameter.Name);

                        // 创建异常方法
                        return input.CreateExceptionMethodReturn(exception);
                    }
                }
                // 如果指定的参数就是要检查的参数
                else if (checkingParameter.Name == this.ParameterName)
                {
                    // 对于整数类型的参数,并且还需要大于指定取值的判断
                    if (int.Parse(inputValue.ToString()) <= MoreThanNumber)
                    {
                        // 说明小于指定值了,这也无法接收
                        var exception = new ArgumentException(string.Format("参数{0}必须大于{1}",checkingParameter.Name,MoreThanNumber));
                        // Returning an exception result skips getNext, so the intercepted method
                        // never runs.
                        return input.CreateExceptionMethodReturn(exception);
                    }
                }
            }
            // 返回Return对把流程交给下一个管道
            // getNext.Invoke().Invoke返回的是IMethodReturn，真正执行被截获的方法.
            return getNext.Invoke().Invoke(input, getNext);
        }
        #endregion
    }
}
